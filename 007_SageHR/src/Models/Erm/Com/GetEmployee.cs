/*
 * Employee model handed to COM clients, which reach it only through IGetEmployee and the other
 * interfaces because ClassInterfaceType.None generates no class interface. Unlike EmployeeResponse
 * it is flat: one person and one address. It has fixed ProPhoneNumber, MobileNumber and
 * PersPhoneNumber slots and ProEmail and PersEmail slots instead of arrays. No constructor creates
 * the nested objects, so each stays null until assigned.
 */
using Sage.HR.ComModels.Erm;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.Erm.Com
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class GetEmployee : IGetEmployee
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EmployeeCode { get; set; }
        public string WorkStartDate { get; set; }
        public string WorkEndDate { get; set; }
        public string TerminationReason { get; set; }
        public string TerminationCode { get; set; }
        public string Position { get; set; }
        public bool IsActive { get; set; }
        public string InactiveDate { get; set; }
        /// <summary>
        /// Each slot is typed by interface, so any IGetEmployeePhoneNumber implementation can be
        /// assigned.
        /// </summary>
        public IGetEmployeePhoneNumber ProPhoneNumber { get; set; }
        public IGetEmployeePhoneNumber MobileNumber { get; set; }
        public IGetEmployeePhoneNumber PersPhoneNumber { get; set; }
        public IGetEmployeeEmailAddress ProEmail { get; set; }
        public IGetEmployeeEmailAddress PersEmail { get; set; }
        public IGetEmployeePerson Person { get; set; }
        public IGetEmployeeAddress Address { get; set; }    
        public IGetEmployeeExternal External { get; set; }
    }

    public class GetEmployeePerson : IGetEmployeePerson
    {
        public string Title { get; set; }
        public string FirstNames { get; set; }
        public string LastNames { get; set; }
        public string DateOfBirth { get; set; }
        /// <summary>
        /// A single string, where the API response gives marital status as an object with Id and
        /// Name.
        /// </summary>
        public string MaritalStatus { get; set; }
    }

    public class GetEmployeeAddress : IGetEmployeeAddress
    {
        public string Id { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string CountryCode { get; set; }
    }

    public class GetEmployeePhoneNumber : IGetEmployeePhoneNumber
    {
        public string Id { get; set; }
        public string Number { get; set; }
    }

    public class GetEmployeeEmailAddress : IGetEmployeeEmailAddress
    {
        public string Id { get; set; }
        /// <summary>
        /// Named Email here, against EmailAddress in the API and Post models.
        /// </summary>
        public string Email { get; set; }
    }

    public class GetEmployeeExternal : IGetEmployeeExternal
    {
        public string Id { get; set; }
        public string Source { get; set; }
    }
}
