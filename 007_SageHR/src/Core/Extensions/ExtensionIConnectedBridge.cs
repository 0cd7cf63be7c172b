/*
 * Builds the request body for a connected-bridge provisioning call from an
 * IConnectedBridgeProvision. It copies the user, subscription and business fields one for one and
 * adds a single product licence from the caller's product code and licence type. The assembly
 * attribute below also opens this assembly's internal members to the Connected.Bridge.Tests
 * assembly.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.Models.ConnectedBridge.Api;
using System.Runtime.CompilerServices;
[assembly: InternalsVisibleTo("Connected.Bridge.Tests")]

namespace Sage.HR.Core.Extensions
{
    public static class ExtensionIConnectedBridge
    {
        /// <summary>
        /// Convertit une IConnectedBridgeProvision en ConnectedBridgeRequestBody
        /// </summary>
        /// <param name="connectedBridgeProvision"></param>
        /// <returns></returns>
        public static ConnectedBridgeRequestBody ToConnectecBridgeProvisionBody(this IConnectedBridgeProvision connectedBridgeProvision, string ProductCode, string ProductLicence)
        {
            // The nested initializers (User = { ... } with no new) set properties on objects that
            // ConnectedBridgeRequestBody already holds; they do not create new ones. Its
            // constructor must therefore have created User, ProductSubscription, Business,
            // Business.BusinessAddress and the ProductLicences collection, or this line throws
            // NullReferenceException. The provision's User, ProductSubscription and Business must
            // be non-null too. Origin and BackOfficeSource both receive BackofficeSource.
            return new ConnectedBridgeRequestBody
            {
                User =
                {
                    Email = connectedBridgeProvision.User.Email,
                    FirstName = connectedBridgeProvision.User.FirstName,
                    LastName = connectedBridgeProvision.User.LastName,
                    Initials = connectedBridgeProvision.User.Initials,
                    ExternalId = connectedBridgeProvision.User.ExternalId,
                    ExternalSource = connectedBridgeProvision.User.ExternalSource,
                    Locale = connectedBridgeProvision.User.Locale,
                },
                ProductSubscription =
                {
                    Origin = connectedBridgeProvision.ProductSubscription.BackofficeSource,
                    BackOfficeId = connectedBridgeProvision.ProductSubscription.BackofficeId,
                    BackOfficeSource = connectedBridgeProvision.ProductSubscription.BackofficeSource,
                },
                ProductLicences =
                {
                   new ProductLicencesRequestBody()
                   {
                       // ProductLicences = { ... } calls Add on the existing collection, so one
                       // licence entry is appended, built from the two method arguments and not
                       // from the provision. The address below always gets the fixed type
                       // Principale, and its lines come from the flat fields of the provision's
                       // Business.
                       Product = ProductCode,
                       ProductLicenseType = ProductLicence
                   }
                },
                Business =
                {
                    Name = connectedBridgeProvision.Business.Name,
                    ExternalId = connectedBridgeProvision.Business.ExternalId,
                    ExternalSource = connectedBridgeProvision.Business.ExternalSource,
                    Telephone = connectedBridgeProvision.Business.Telephone,
                    Mobile = connectedBridgeProvision.Business.Mobile,
                    Website = connectedBridgeProvision.Business.Website,
                    RegisteredLocation = connectedBridgeProvision.Business.RegisteredLocation,
                    RegistrationNumber = connectedBridgeProvision.Business.RegistrationNumber,
                    TaxNumber = connectedBridgeProvision.Business.TaxNumber,
                    RegisteredCountry = connectedBridgeProvision.Business.RegisteredCountry,

                    BusinessAddress =
                    {
                        Type = "Principale",
                        Line1 = connectedBridgeProvision.Business.Line1,
                        Line2 = connectedBridgeProvision.Business.Line2,
                        City = connectedBridgeProvision.Business.City,
                        County = connectedBridgeProvision.Business.County,
                        PostCode = connectedBridgeProvision.Business.PostCode,
                        Country = connectedBridgeProvision.Business.Country,
                    },
                }
            };
        }
    }
}
