/*
 * Shapes the employee data read back from the ERM API: EmployeeResponse is the full single record
 * and GetEmployeesResponse a lighter listing entry. The full record nests a person with gender and
 * marital status. It also holds arrays of addresses, phone numbers, emails, registration numbers,
 * bank accounts and dimensions, with most lookups returned as both Id and Name. Most dates are
 * kept as raw strings, so no date format is imposed on them, while CreatedAt is a DateTime and
 * must hold a parseable date. The listing entry uses its own Person, Gender and Maritalstatus
 * classes, which repeat the members of their EmployeeResponse counterparts.
 */
using System;

namespace Sage.HR.Models.Erm.Api
{
    /// <summary>
    /// One employee returned in full, with every collection as an array; the Com GetEmployee model
    /// keeps a single address and named phone and email slots instead.
    /// </summary>
    public class EmployeeResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EmployeeCode { get; set; }
        /// <summary>
        /// Kept as text, so an empty or odd date comes through as it is instead of failing to
        /// parse; callers convert it themselves.
        /// </summary>
        public string WorkStartDate { get; set; }
        public string WorkEndDate { get; set; }
        public string TerminationReason { get; set; }
        public string TerminationCode { get; set; }
        public string Position { get; set; }
        public bool PayrollRecordComplete { get; set; }
        public string LastPayRun { get; set; }
        /// <summary>
        /// IsActive and InactiveDate appear here but not in GetEmployeesResponse.
        /// </summary>
        public bool IsActive { get; set; }
        public string InactiveDate { get; set; }
        public string LocaleCode { get; set; }
        public EmployeeResponseSetting[] Settings { get; set; }
        public EmployeeResponsePerson Person { get; set; }
        public EmployeeResponseAddress[] Addresses { get; set; }
        public EmployeeResponsePhonenumber[] PhoneNumbers { get; set; }
        public EmployeeResponseEmailaddress[] EmailAddresses { get; set; }
        public EmployeeResponseAdditionalregistrationnumber[] AdditionalRegistrationNumbers { get; set; }
        public EmployeeResponseBankaccount[] BankAccounts { get; set; }
        public EmployeeResponseDimension[] Dimensions { get; set; }
        public EmployeeResponseLedgeraccount LedgerAccount { get; set; }
        public EmployeeResponseExternal External { get; set; }
        /// <summary>
        /// The only date typed as DateTime; if it is absent it keeps DateTime.MinValue.
        /// </summary>
        public DateTime CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// These four are typed as object, so no shape is fixed for them; code reading them must
        /// check what value arrived, which may be null.
        /// </summary>
        public object UpdatedAt { get; set; }
        public object UpdatedBy { get; set; }
        public object DeletedAt { get; set; }
        public object DeletedBy { get; set; }
    }

    public class EmployeeResponseAddress
    {
        public string Id { get; set; }
        /// <summary>
        /// An address can carry several types, each given only by Id through AddressType.
        /// </summary>
        public AddressType[] AddressTypes { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string CountryCode { get; set; }
    }

    /// <summary>
    /// Bank accounts are received but none of their fields is read.
    /// </summary>
    public class EmployeeResponseBankaccount
    {
    }

    public class EmployeeResponseGender
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string GenderOverride { get; set; }
    }

    public class EmployeeResponseMaritalstatus
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeResponsePerson
    {
        public string Title { get; set; }
        public string FirstNames { get; set; }
        public string MiddleNames { get; set; }
        public string LastNames { get; set; }
        public string Suffixes { get; set; }
        public string KnownAs { get; set; }
        /// <summary>
        /// Text here, whereas EmployeePersonRequestBody sends DateOfBirth as a DateTime.
        /// </summary>
        public string DateOfBirth { get; set; }
        /// <summary>
        /// A Guid on the request side, read back here as a string.
        /// </summary>
        public string OrgServiceUserId { get; set; }
        public EmployeeResponseGender Gender { get; set; }
        public EmployeeResponseMaritalstatus MaritalStatus { get; set; }
    }

    public class EmployeeResponseLedgeraccount
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
    }

    public class EmployeeResponseSetting
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class EmployeeResponseLocale
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeResponsePhonenumbertype
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeResponsePhonenumber
    {
        public string Id { get; set; }
        public EmployeeResponsePhonenumbertype PhoneNumberType { get; set; }
        public string Number { get; set; }
        public bool IsMainNumber { get; set; }
    }

    public class EmployeeResponseEmailtype
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeResponseEmailaddress
    {
        public string Id { get; set; }
        public EmployeeResponseEmailtype EmailType { get; set; }
        public string EmailAddress { get; set; }
        public bool IsMainEmail { get; set; }
    }

    public class EmployeeResponseRegistrationnumbertype
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsMainRegistrationNumberType { get; set; }
        /// <summary>
        /// Pattern text supplied by the API for this number type; nothing in these models applies
        /// it.
        /// </summary>
        public string ValidationRegEx { get; set; }
        public bool IsReferenceNumber { get; set; }
        public string UiHints { get; set; }
    }

    public class EmployeeResponseAdditionalregistrationnumber
    {
        public string Id { get; set; }
        public EmployeeResponseRegistrationnumbertype RegistrationNumberType { get; set; }
        public string RegistrationNumber { get; set; }
        public string Verified { get; set; }
    }

    /// <summary>
    /// Dimension reference with Id and Name, nested as EmployeeResponseDimension.Dimension.
    /// </summary>
    public class EmployeeResponseDimension1
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class EmployeeResponseTag
    {
        /// <summary>
        /// Tags use TagId and TagName instead of the Id and Name used by the other lookups.
        /// </summary>
        public string TagId { get; set; }
        public string TagName { get; set; }
        public string ColourCode { get; set; }
    }

    public class EmployeeResponseDimension
    {
        public EmployeeResponseDimension1 Dimension { get; set; }
        public EmployeeResponseTag[] Tags { get; set; }
    }

    public class EmployeeResponseExternal
    {
        public string Id { get; set; }
        public string Source { get; set; }
    }

    /// <summary>
    /// Listing entry: it keeps CreatedAt but has no arrays, settings, IsActive or other audit
    /// fields, and it adds a Locale string beside LocaleCode.
    /// </summary>
    public class GetEmployeesResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public DateTime CreatedAt { get; set; }
        public string EmployeeCode { get; set; }
        public string WorkStartDate { get; set; }
        public string WorkEndDate { get; set; }
        public string TerminationReason { get; set; }
        public string TerminationCode { get; set; }
        public string Position { get; set; }
        public bool PayrollRecordComplete { get; set; }
        public string LastPayRun { get; set; }
        public string LocaleCode { get; set; }
        public Person Person { get; set; }
        public string Locale { get; set; }
    }
    public class Gender
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string GenderOverride { get; set; }
    }

    public class Maritalstatus
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Same members as EmployeeResponsePerson, but typed with the Gender and Maritalstatus classes
    /// declared above.
    /// </summary>
    public class Person
    {
        public string Title { get; set; }
        public string FirstNames { get; set; }
        public string MiddleNames { get; set; }
        public string LastNames { get; set; }
        public string Suffixes { get; set; }
        public string KnownAs { get; set; }
        public string DateOfBirth { get; set; }
        public string OrgServiceUserId { get; set; }
        public Gender Gender { get; set; }
        public Maritalstatus MaritalStatus { get; set; }
    }

}
