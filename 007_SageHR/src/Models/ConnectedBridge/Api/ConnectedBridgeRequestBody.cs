/*
 * Models the JSON body of a ConnectedBridge provisioning call. ApiNewtonsoftJsonBody serializes
 * the root with Newtonsoft, nested objects included, and by default drops null strings, so only
 * the fields that were set reach the service.
 */
using Sage.HR.Core;
using System.Collections.Generic;

namespace Sage.HR.Models.ConnectedBridge.Api
{
    /// <summary>
    /// Provisioning request: one user, one business, one subscription and the licences to create.
    /// The nested parts are created with the body, so callers fill them in place.
    /// </summary>
    public class ConnectedBridgeRequestBody : ApiNewtonsoftJsonBody
    {
        /// <summary>
        /// The nested parts have no setter and are never null. Each one is always written to the
        /// JSON, as an empty object when none of its fields is set.
        /// </summary>
        public ConnectedBridgeUserRequestBody User { get; } = new ConnectedBridgeUserRequestBody();
        public ConnectedBridgeBusinessRequestBody Business { get; } = new ConnectedBridgeBusinessRequestBody();
        public ConnectedBridgeProductSubscriptionRequestBody ProductSubscription { get; } = new ConnectedBridgeProductSubscriptionRequestBody();
        /// <summary>
        /// An empty list is not a default value, so it is still written as an empty array; callers
        /// add entries to this list.
        /// </summary>
        public List<ProductLicencesRequestBody> ProductLicences { get; } = new List<ProductLicencesRequestBody>();
    }

    public class ConnectedBridgeUserRequestBody
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Initials { get; set; }
        public string ExternalId { get; set; }
        public string ExternalSource { get; set; }
        public string Locale { get; set; }
    }

    public class ConnectedBridgeProductSubscriptionRequestBody
    {
        public string Origin { get; set; }
        public string BackOfficeId { get; set; }
        public string BackOfficeSource { get; set; }
    }

    public class ConnectedBridgeBusinessRequestBody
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
        /// <summary>
        /// Like the other parts, it is created with its owner, so the address can be filled through
        /// Business.BusinessAddress without a null check.
        /// </summary>
        public ConnectedBridgeBusinessAddressRequestBody BusinessAddress { get; } = new ConnectedBridgeBusinessAddressRequestBody();
    }

    public class ConnectedBridgeBusinessAddressRequestBody
    {
        public string Type { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string City { get; set; }
        public string County { get; set; }
        public string PostCode { get; set; }
        public string Country { get; set; }
    }

    /// <summary>
    /// One entry per licence to create; the list may hold several entries for the same product.
    /// </summary>
    public class ProductLicencesRequestBody
    {
        public string Product { get; set; }
        public string ProductLicenseType { get; set; }
    }
}
