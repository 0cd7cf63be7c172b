/*
 * Collects provisioning data from COM clients: one business, one user, one subscription and a list
 * of product licences, each behind its COM interface. The constructor creates every part, so a
 * caller only sets fields. Licences can be added only through AddPdroductLicence, since the list
 * is private and ProductLicences hands out a copy.
 */
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.ConnectedBridge.Com
{
    /// <summary>
    /// Provisioning input filled by COM callers: the parts are created up front, and the licences
    /// are added one at a time and read as an array.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectedBridgeProvision : IConnectedBridgeProvision
    {
        private List<IConnectedBridgeProvisionProductLicence> ProductLicencesList { get; set; }

        /// <summary>
        /// These are settable, so a caller may also replace a part with another implementation of
        /// its interface, or with null.
        /// </summary>
        public IConnectedBridgeProvisionBusiness Business { get; set; }
        public IConnectedBridgeProvisionUser User { get; set; }
        public IConnectedBridgeProvisionProductSubscription ProductSubscription { get; set; }
        /// <summary>
        /// Builds a new array on every read. Replacing an element in that array leaves the list
        /// untouched, although the licence objects themselves are shared.
        /// </summary>
        public IConnectedBridgeProvisionProductLicence[] ProductLicences
        {
            get { return ProductLicencesList.ToArray(); }
        }

        public ConnectedBridgeProvision()
        {
            this.Business = new ConnectedBridgeProvisionBusiness();
            this.User = new ConnectedBridgeProvisionUser();
            this.ProductSubscription = new ConnectedBridgeProvisionProductSubscription();
            this.ProductLicencesList = new List<IConnectedBridgeProvisionProductLicence>();
        }

        /// <summary>
        /// Appends without checks, so the same pair added twice appears twice, and null values are
        /// kept.
        /// </summary>
        public void AddPdroductLicence(string ProductCode, string ProductLicence)
        {
            this.ProductLicencesList.Add(new ConnectedBridgeProvisionProductLicence { ProductCode = ProductCode, ProductLicence = ProductLicence });
        }
    }

    /// <summary>
    /// The address fields Line1 to Country sit on the business itself, while the JSON body nests
    /// them in BusinessAddress.
    /// </summary>
    public class ConnectedBridgeProvisionBusiness : IConnectedBridgeProvisionBusiness
    {
        public string Name { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string Telephone { get; set; }
        public string Mobile { get; set; }
        public string Website { get; set; }
        public string RegisteredLocation { get; set; }
        public string RegistrationNumber { get; set; }
        public string TaxNumber { get; set; }
        public string RegisteredCountry { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

    public class ConnectedBridgeProvisionUser : IConnectedBridgeProvisionUser
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Initials { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string Locale { get; set; }
    }

    /// <summary>
    /// Holds only the back-office id and source, spelled Backoffice here where the JSON body uses
    /// BackOffice.
    /// </summary>
    public class ConnectedBridgeProvisionProductSubscription : IConnectedBridgeProvisionProductSubscription
    {
        public string BackofficeId { get; set; }
        public string BackofficeSource { get; set; }
    }

    public class ConnectedBridgeProvisionProductLicence : IConnectedBridgeProvisionProductLicence
    {
        public string ProductCode { get; set; }
        public string ProductLicence { get; set; }
    }
}
