using Sage.HR.Core;
using System;
using System.Collections.Generic;

namespace Sage.HR.Models.Erm.Api
{
    /// <summary>
    /// Body for creating an employee; null and default values are left out.
    /// </summary>
    public class EmployeeRequestCreateBody : ApiNewtonsoftJsonBody
    {
        public string Name { get; set; }
        public string EmployeeCode { get; set; }
        public DateTime? WorkStartDate { get; set; }
        public DateTime? WorkEndDate { get; set; }
        public string TerminationReason { get; set; }
        public string TerminationCode { get; set; }
        public string Position { get; set; }
        public bool PayrollRecordComplete { get; set; }
        public DateTime? LastPayRun { get; set; }
        public string LocaleCode { get; set; }
        public EmployeeSubTypeRequestBody SubType { get; set; }
        public EmployeePersonRequestBody Person { get; set; }
        public EmployeeExternalRequestBody External { get; set; }
    }

    /// <summary>
    /// Body for updating or hiring an employee: the create fields plus the activity and the
    /// existing addresses and email addresses to change.
    /// </summary>
    public class EmployeeRequestUpdateBody : EmployeeRequestCreateBody
    {
        public bool IsActive { get; set; }
        public DateTime? InactiveDate { get; set; }
        public List<EmployeeAddressUpdate> Addresses { get; set; }
        public List<EmployeeEmailUpdate> EmailAddresses { get; set; }
    }

    public class EmployeeAddressUpdate
    {
        public Guid Id { get; set; }
        public List<EmployeeAddressTypeRequestBody> AddressTypes { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Suburb { get; set; }
        public string PostCode { get; set; }
        public string CountryCode { get; set; }
        public string Name { get; set; }
        public EmployeeAddressLocaleRequestBody Locale { get; set; }
    }

    public class EmployeeEmailUpdate : EmployeeEmailAddressRequestBody
    {
        public Guid Id { get; set; }
    }

    /// <summary>
    /// Body for adding one address to an employee.
    /// </summary>
    public class EmployeeAddressCreateBody : ApiNewtonsoftJsonBody
    {
        public List<AddressType> AddressTypes { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string Suburb { get; set; }
        public string PostCode { get; set; }
        public string CountryCode { get; set; }
        public string Name { get; set; }
        public Locale Locale { get; set; }
    }

    /// <summary>
    /// Answer to a create call: the id of the new employee, address or email address.
    /// </summary>
    public class EmployeeCreateResponse
    {
        public Guid Id { get; set; }
    }
}
