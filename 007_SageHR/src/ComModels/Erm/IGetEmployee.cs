/*
 * Declares the COM-visible shapes of an employee as returned by IErmHelper.GetEmployees. A root
 * interface holds scalar fields plus references to separate phone, email, person, address and
 * external-reference interfaces. Every date here is typed as a string, including work start and
 * end, inactive date and date of birth, so callers parse them themselves. Every property has a
 * setter, so a COM client can fill these objects as well as read them. Each interface carries its
 * own Guid, which is its COM identity.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Sage.HR.Models.Erm.Api;

namespace Sage.HR.ComModels.Erm
{
    #region IGetEmployee

    [Guid("D90BBD7C-3286-4BB4-A1E8-5C2D1F8F940C")]
    [ComVisible(true)]
    public interface IGetEmployee
    {
        #region Public Properties

        string Id { get; set; }

        string Name { get; set; }

        string EmployeeCode { get; set; }

        string WorkStartDate { get; set; }

        string WorkEndDate { get; set; }

        string TerminationReason { get; set; }

        string TerminationCode { get; set; }

        string Position { get; set; }

        /// <summary>
        /// IsActive is a bool and InactiveDate is a separate string; nothing in this interface ties
        /// the two together.
        /// </summary>
        bool IsActive { get; set; }

        string InactiveDate { get; set; }

        /// <summary>
        /// The three phone slots share one phone interface, and the two email slots below share one
        /// email interface. The type does not tell them apart, so a slot's meaning is carried by
        /// its property name.
        /// </summary>
        IGetEmployeePhoneNumber ProPhoneNumber { get; set; }

        IGetEmployeePhoneNumber MobileNumber { get; set; }

        IGetEmployeePhoneNumber PersPhoneNumber { get; set; }

        IGetEmployeeEmailAddress ProEmail { get; set; }

        IGetEmployeeEmailAddress PersEmail { get; set; }

        IGetEmployeePerson Person { get; set; }

        IGetEmployeeAddress Address { get; set; }

        IGetEmployeeExternal External { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployee

    #region IGetEmployeeAddress

    [Guid("3EBA83FF-5BB1-4408-9C13-26D4AE3DAEC7")]
    [ComVisible(true)]
    public interface IGetEmployeeAddress
    {
        #region Public Properties

        string Id { get; set; }

        string AddressLine1 { get; set; }

        string AddressLine2 { get; set; }

        string City { get; set; }

        string PostCode { get; set; }

        string CountryCode { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployeeAddress

    #region IGetEmployeeEmailAddress

    [Guid("66B3B0E5-53B8-4A15-8943-A97D2AC34839")]
    [ComVisible(true)]
    public interface IGetEmployeeEmailAddress
    {
        #region Public Properties

        string Id { get; set; }

        string Email { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployeeEmailAddress

    #region IGetEmployeeExternal

    [Guid("31742BFB-3790-4710-AFCC-240EF351866F")]
    [ComVisible(true)]
    public interface IGetEmployeeExternal
    {
        #region Public Properties

        string Id { get; set;  }

        string Source { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployeeExternal

    #region IGetEmployeePerson

    [Guid("03E5F981-9D21-4652-809B-991CD2BAD82D")]
    [ComVisible(true)]
    public interface IGetEmployeePerson
    {
        #region Public Properties

        string Title { get; set; }

        string FirstNames { get; set; }

        string LastNames { get; set; }

        /// <summary>
        /// A string here, whereas IPostEmployeePerson.DateOfBirth is a DateTime, so copying a read
        /// record into a write record needs a conversion.
        /// </summary>
        string DateOfBirth { get; set; }

        string MaritalStatus { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployeePerson

    #region IGetEmployeePhoneNumber

    [Guid("23C6ECE2-B26F-4E03-B2A1-3A0C947FA4C4")]
    [ComVisible(true)]
    public interface IGetEmployeePhoneNumber
    {
        #region Public Properties

        string Id { get; set; }

        string Number { get; set; }

        #endregion Public Properties
    }
    #endregion IGetEmployeePhoneNumber
}
