/*
 * Declares the COM-visible request and result shapes for provisioning a business, its user and
 * product licences. The request, IConnectedBridgeProvision, holds settable business, user and
 * subscription parts, plus a licence array that is extended through its add method rather than by
 * assignment. The result side is read-only: IConnectedBridgeProvisionResult lists products, each
 * product lists instances, and each instance lists licences with an expiry. Two further read-only
 * interfaces carry organisation and company ids and a signing key.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices; // For COM attributes
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Sage.HR.Models.OrgService.Com;

namespace Sage.HR.ConnectedBridge.ComModels.ConnectedBridge
{
    #region IConnectedBridgeProvision

    [Guid("21E59DE0-66B8-4B03-A7CE-82A6D8A4ECF8")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvision
    {
        IConnectedBridgeProvisionBusiness Business { get; set; }
        IConnectedBridgeProvisionUser User { get; set; }
        IConnectedBridgeProvisionProductSubscription ProductSubscription { get; set; }
        /// <summary>
        /// The array has no setter. AddPdroductLicence takes the same two values as
        /// IConnectedBridgeProvisionProductLicence's properties, ProductCode and ProductLicence,
        /// and is this interface's way to add an entry.
        /// </summary>
        IConnectedBridgeProvisionProductLicence[] ProductLicences { get; }

        void AddPdroductLicence(string ProductCode, string ProductLicence);
    }

    [Guid("F35BCADA-D517-401B-9B26-514E60651813")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionBusiness
    {
        string Name { get; set; }
        string ExternalId { get; set; }
        /// <summary>
        /// ExternalId and ExternalSource form a pair on both the business and the user, as
        /// BackofficeId and BackofficeSource do on the subscription.
        /// </summary>
        string ExternalSource { get; set; }
        string Telephone { get; set; }
        string Mobile { get; set; }
        string Website { get; set; }
        string RegisteredLocation { get; set; }
        string RegistrationNumber { get; set; }
        string TaxNumber { get; set; }
        string RegisteredCountry { get; set; }

        // Address Details

        string Line1 { get; set; }
        string Line2 { get; set; }
        string City { get; set; }
        string County { get; set; }
        string PostCode { get; set; }
        string Country { get; set; }
    }

    /// <summary>
    /// Declared dual explicitly, as the result interface is, so COM clients can bind either through
    /// the type library or through late-bound dispatch.
    /// </summary>
    [Guid("849B754F-181F-40B4-A019-2C995B70C438")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionProduct
    {
        string ProductSubscriptionId { get; }
        IConnectedBridgeProvisionProductInstance[] ProductInstances { get; }
    }

    [Guid("E46FF0D4-EE2F-42FA-A1FC-EA84169EE770")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionProductInstance
    {
        string Id { get; }
        string TenantId { get; }
        string ProductCode { get; }
        IConnectedBridgeProvisionProductInstanceLicence[] ProductLicences { get; }
    }

    [Guid("126347C4-6093-4B31-817E-C24C34FA497A")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionProductInstanceLicence
    {
        string Id { get; }
        string ProductLicenseType { get; }
        /// <summary>
        /// Expires is a DateTime value, so it cannot be absent; even a licence without an expiry
        /// has to carry some date.
        /// </summary>
        DateTime Expires { get; }
    }

    [Guid("FFA962F8-7040-4427-8E30-7E020B704014")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionProductLicence
    {
        string ProductCode { get; set; }
        string ProductLicence { get; set; }
    }

    [Guid("B90B1709-9E84-417E-8A1A-9847AD90397F")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionProductSubscription
    {
        string BackofficeId { get; set; }
        string BackofficeSource { get; set; }
    }

    [Guid("E8707C1C-9374-4D9B-806E-A1F4B2047002")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionResult
    {
        string UserId { get; }
        string AccountId { get; }
        string BusinessId { get; }
        IConnectedBridgeProvisionProduct[] Products { get; }

        /// <summary>
        /// Redeclared so that ToString is part of this interface's COM contract and can be called
        /// through a reference of this interface type.
        /// </summary>
        string ToString();
    }

    [Guid("DCDD1432-38A5-481F-9D7D-1826F1F85AD2")]
    [ComVisible(true)]
    public interface IConnectedBridgeProvisionUser
    {
        string Email { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string Initials { get; set; }
        string ExternalId { get; set; }
        string ExternalSource { get; set; }
        string Locale { get; set; }
    }
    #endregion IConnectedBridgeProvision

    #region IConnectedBridgeServiceFabricAuthProvisionResult

    [Guid("0BA1FA4E-841D-4B4C-BAD0-B627FAE5F5F5")]
    [ComVisible(true)]
    public interface IConnectedBridgeServiceFabricAuthProvisionResult
    {
        string OrganisationId { get; }
        string CompanyId { get; }
        string SigningKey { get; }
    }
    #endregion IConnectedBridgeServiceFabricAuthProvisionResult

    #region IConnectedBridgeServiceFabricProvisionResult

    [Guid("948817C2-7A9C-4B62-B40A-01CB63F5EBE0")]
    [ComVisible(true)]
    public interface IConnectedBridgeServiceFabricProvisionResult
    {
        IConnectedBridgeServiceFabricAuthProvisionResult Auth { get; }
    }
    #endregion IConnectedBridgeServiceFabricProvisionResult
}
