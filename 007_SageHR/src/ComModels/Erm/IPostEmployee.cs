/*
 * Declares the COM-visible write shapes used by IErmHelper's create, update and hire calls.
 * IPostEmployee has no Id and nests a single person, phone, address, email and external-reference
 * interface, where the read side has several phone and email slots. It also adds fields the read
 * side lacks: PayrollRecordComplete, LastPayRun and LocaleCode. Several small interfaces here hold
 * just an Id string.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Sage.HR.Models.Erm.Api;

namespace Sage.HR.ComModels.Erm
{
    #region IPostEmployee

    [Guid("F276167F-6B61-432F-8936-9AFEDD8ADC8A")]
    [ComVisible(true)]
    public interface IPostEmployee
    {
        #region Public Properties

        string Name { get; set; }

        string EmployeeCode { get; set; }

        string WorkStartDate { get; set; }

        string WorkEndDate { get; set; }

        string TerminationReason { get; set; }

        string TerminationCode { get; set; }

        string Position { get; set; }

        /// <summary>
        /// bool properties such as this one and IsActive cannot express an unset value, unlike the
        /// string fields around them.
        /// </summary>
        bool PayrollRecordComplete { get; set; }

        string LastPayRun { get; set; }

        bool IsActive { get; set; }

        string InactiveDate { get; set; }

        string LocaleCode { get; set; }

        /// <summary>
        /// A single phone slot and a single email slot here, where IGetEmployee has three phone and
        /// two email properties. Mapping a read record back to a write record therefore has to pick
        /// one of each.
        /// </summary>
        IPostEmployeePerson Person { get; set; }

        IPostEmployeePhoneNumber PhoneNumber { get; set; }

        IPostEmployeeAddress Address { get; set; }

        IPostEmployeeEmailAddress EmailAddress { get; set; }

        IPostEmployeeExternal External { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployee

    #region IPostEmployeeAddress

    [Guid("14317D6D-EB5E-4B32-BB26-C29F033DCDBB")]
    [ComVisible(true)]
    public interface IPostEmployeeAddress
    {
        #region Public Properties

        /// <summary>
        /// The same interface serves as IPostEmployee.Address and as the standalone argument to
        /// IErmHelper.CreateEmployeeAddress, so a change here affects both paths.
        /// </summary>
        string Id { get; set; }

        string AddressLine1 { get; set; }

        string AddressLine2 { get; set; }

        string City { get; set; }

        string PostCode { get; set; }

        string CountryCode { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployeeAddress

    #region IPostEmployeeAddressLocale

    [Guid("CB42592D-023F-4AE5-9793-941D96976906")]
    [ComVisible(true)]
    public interface IPostEmployeeAddressLocale
    {
        string Id { get; set; }
    }
    #endregion IPostEmployeeAddressLocale

    #region IPostEmployeeAddressType

    [Guid("8B6670DB-F139-411E-934B-B31B2817118E")]
    [ComVisible(true)]
    public interface IPostEmployeeAddressType
    {
        string Id { get; set; }
    }
    #endregion IPostEmployeeAddressType

    #region IPostEmployeeEmailAddress

    [Guid("3DDB1B73-2A19-4774-ABE9-83505E40E5CE")]
    [ComVisible(true)]
    public interface IPostEmployeeEmailAddress
    {
        #region Public Properties

        string Id { get; set; }

        /// <summary>
        /// Named EmailAddress here but Email on IGetEmployeeEmailAddress, so code copying between
        /// the two must map the name explicitly. This interface is also the argument to
        /// IErmHelper.CreateEmployeeEmailAddress.
        /// </summary>
        string EmailAddress { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployeeEmailAddress

    #region IPostEmployeeEmailType

    [Guid("082870F3-2BC0-4531-9306-F785FB2702A0")]
    [ComVisible(true)]
    public interface IPostEmployeeEmailType
    {
        string Id { get; set; }
    }
    #endregion IPostEmployeeEmailType

    #region IPostEmployeeExternal

    [Guid("07EBA7B5-AA0A-4576-89C9-05ABE96DED7D")]
    [ComVisible(true)]
    public interface IPostEmployeeExternal
    {
        #region Public Properties

        string Id { get; set; }

        string Source { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployeeExternal

    #region IPostEmployeePerson

    [Guid("65E70ACE-399B-4CE0-9B0C-ACE7C2650B1E")]
    [ComVisible(true)]
    public interface IPostEmployeePerson
    {
        #region Public Properties

        string Title { get; set; }

        string FirstNames { get; set; }

        string LastNames { get; set; }

        /// <summary>
        /// A DateTime here, unlike the string DateOfBirth on the read side, so a COM client passes
        /// a date value, which cannot be null.
        /// </summary>
        DateTime DateOfBirth { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployeePerson

    #region IPostEmployeePhoneNumber

    [Guid("26AA31EB-B31B-4CC3-8B0A-7A1F3D9FE2B0")]
    [ComVisible(true)]
    public interface IPostEmployeePhoneNumber
    {
        #region Public Properties

        string Id { get; set; }

        string Number { get; set; }

        #endregion Public Properties
    }
    #endregion IPostEmployeePhoneNumber

    #region IPostEmployeePhoneNumberType

    [Guid("8FADCA7F-0ED9-4205-B4D8-E1BE7685650A")]
    [ComVisible(true)]
    public interface IPostEmployeePhoneNumberType
    {
        string Id { get; set; }
    }
    #endregion IPostEmployeePhoneNumberType

    #region IPostEmployeeSubType

    [Guid("EA98CF58-1A49-4712-BB56-0B89F06298A6")]
    [ComVisible(true)]
    public interface IPostEmployeeSubType
    {
        string Id { get; set; }
    }
    #endregion IPostEmployeeSubType
}
