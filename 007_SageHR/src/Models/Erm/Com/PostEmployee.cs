/*
 * Input model a COM client fills in to describe a new employee, reached through IPostEmployee
 * since ClassInterfaceType.None suppresses a class interface. Its nested person, phone, address,
 * email and external objects are exposed only through interface types. The constructor creates one
 * concrete instance of each, so a client can set nested values straight away. It holds one of each
 * contact item, where the request models take several. Its dates are strings, except the person's
 * DateOfBirth.
 */
using Sage.HR.ComModels.Erm;
using System;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.Erm.Com
{
    public class PostEmployeePerson : IPostEmployeePerson
    {
        public string Title { get; set; }
        public string FirstNames { get; set; }
        public string LastNames { get; set; }
        public DateTime DateOfBirth { get; set; }
    }

    public class PostEmployeePhoneNumber : IPostEmployeePhoneNumber
    {
        public string Id { get; set; }
        public string Number { get; set; }
    }

    public class PostEmployeeAddress : IPostEmployeeAddress
    {
        public string Id { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string City { get; set; }
        public string PostCode { get; set; }
        public string CountryCode { get; set; }
    }

    public class PostEmployeeEmailAddress : IPostEmployeeEmailAddress
    {
        public string Id { get; set; }
        public string EmailAddress { get; set; }
    }

    /// <summary>
    /// PostEmployeeExernal is the class the constructor assigns to External.
    /// </summary>
    public class PostEmployeeExernal : IPostEmployeeExternal
    {
        public string Id { get; set; }
        public string Source { get; set; }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class PostEmployee : IPostEmployee
    {
        #region Employee Mandatory Attributes
        public string Name { get; set; }
        public string EmployeeCode { get; set; }
        public string WorkStartDate { get; set; }
        public string WorkEndDate { get; set; }
        public string TerminationReason { get; set; }
        public string TerminationCode { get; set; }
        public string Position { get; set; }
        public bool PayrollRecordComplete { get; set; }
        public string LastPayRun { get; set; }
        public bool IsActive { get; set; }
        public string InactiveDate { get; set; }
        public string LocaleCode { get; set; }

        // Embeded entities
        public IPostEmployeePerson Person { get; set; }
        #endregion

        #region Employee 
        public IPostEmployeePhoneNumber PhoneNumber { get; set; }
        public IPostEmployeeAddress Address { get; set; }
        public IPostEmployeeEmailAddress EmailAddress { get; set; }
        public IPostEmployeeExternal External { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Every nested slot starts non-null, so a client can write Person.FirstNames without first
        /// creating a person; if a slot is later set to null, code that reads through it meets
        /// null.
        /// </summary>
        public PostEmployee()
        {
            Person = new PostEmployeePerson();
            PhoneNumber = new PostEmployeePhoneNumber();
            Address = new PostEmployeeAddress() ;
            EmailAddress = new PostEmployeeEmailAddress();
            External = new PostEmployeeExernal();
        }
        #endregion
    }
}
