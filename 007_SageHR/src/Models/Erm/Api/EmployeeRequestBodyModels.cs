/*
 * Request-side pieces of an employee record, grouped by region into settings, person, subtype,
 * address, phone, email, registration number, bank account, dimension and external reference. Each
 * lookup, such as a phone or email type, is referenced through a small wrapper that holds only its
 * Id. It is therefore sent as a nested object rather than a bare string. Value-type members are
 * not nullable, so an unset DateTime, Guid or bool still carries its default.
 */
using System;

namespace Sage.HR.Models.Erm.Api
{
    #region Employee settings
    public class EmployeeSettingRequestBody
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
    #endregion

    #region Employee person
    public class EmployeePersonRequestBody
    {
        public string Title { get; set; }   
        public string FirstNames { get; set; }
        public string LastNames { get; set; }
        /// <summary>
        /// Non-nullable, so if it is never set it stays DateTime.MinValue, 0001-01-01, rather than
        /// being absent.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// Guid.Empty when never assigned; EmployeeResponsePerson reads this value back as a
        /// string.
        /// </summary>
        public Guid OrgServiceUserId { get; set; }
    }
    #endregion

    #region Employee subtype
    public class EmployeeSubTypeRequestBody
    {
        public string Id { get; set; }
    }
    #endregion

    #region Employee locale request body
    public class EmployeeAddressTypeRequestBody
    {
        public string Id { get; set; }
    }

    public class EmployeeAddressLocaleRequestBody
    {
        public string Id { get; set; }
    }
    #endregion

    #region Employee phone number request body
    public class EmployeePhoneNumberTypeRequestBody
    {
        public string Id { get; set; }
    }

    public class EmployeePhoneNumberRequestBody
    {
        public EmployeePhoneNumberTypeRequestBody PhoneNumberType { get; set; }
        public string Number { get; set; }
        public bool IsMainNumber { get; set; }
    }
    #endregion

    #region Employee email address request body
    public class EmployeeEmailAddressTypeRequestBody
    {
        public string Id { get; set; }
    }

    public class EmployeeEmailAddressRequestBody
    {
        public EmployeeEmailAddressTypeRequestBody EmailType { get; set; }
        public string EmailAddress { get; set; }
        public bool IsMainEmail { get; set; }
    }
    #endregion

    #region Employee additional registration number request body
    public class EmployeeAdditionalRegistrationNumberTypeRequestBody
    {
        public string Id { get; set; }
    }
    public class EmployeeAdditionalRegistrationNumberRequestBody
    {
        public EmployeeAdditionalRegistrationNumberTypeRequestBody RegistrationNumberType { get; set; }
        public string RegistrationNumber { get; set; }
        /// <summary>
        /// EnVerified is sent here, while EmployeeResponseAdditionalregistrationnumber reads
        /// Verified back as plain text.
        /// </summary>
        public EnVerified Verified { get; set; }
    }
    #endregion

    #region Employee bank account request body
    public class EmployeeBankAccountRequestBody
    {
        public string Name { get; set; }
        public string BranchCode { get; set; }
        public string AccountNumber { get; set; }
        public string Iban { get; set; }
        public string BicSwift { get; set; }
    }
    #endregion

    #region Employee dimension request body
    /// <summary>
    /// Dimension and tag references use Guid Ids, unlike the string Ids of the other lookup
    /// wrappers.
    /// </summary>
    public class EmployeeDimensionDimensionRequestBody
    {
        public Guid Id { get; set; }
    }
    public class EmployeeDimensionTagRequestBody
    {
        public Guid Id { get; set; }
    }
    public class EmployeeDimensionRequestBody
    {
        public EmployeeDimensionDimensionRequestBody Dimension { get; set; }
        /// <summary>
        /// Holds one tag reference; EmployeeResponseDimension returns its tags as an array.
        /// </summary>
        public EmployeeDimensionTagRequestBody DimensionTags { get; set; }
    }
    #endregion

    #region Employee external request body
    public class EmployeeExternalRequestBody
    {
        public string Id { get; set; }
        public string Source { get; set; }
    }
    #endregion
}
