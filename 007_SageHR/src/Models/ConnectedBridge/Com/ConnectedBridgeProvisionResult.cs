/*
 * Holds the outcome of a provisioning as a tree that COM callers read. A result carries the user,
 * account and business ids and a list of products. Each product has a list of instances, and each
 * instance has a list of licences. Each level fills its private list through its Add method and
 * exposes it as a new array made by ToArray, so changing a returned array leaves the list as it
 * was. ToString serializes the whole tree with Json.NET.
 */
using Newtonsoft.Json;
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.ConnectedBridge.Com
{
    /// <summary>
    /// Result of a provisioning, as read by COM callers; ToString gives it as JSON.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectedBridgeProvisionResult : IConnectedBridgeProvisionResult
    {
        /// <summary>
        /// Private, so Json.NET, which by default writes public members only, serializes the
        /// products through the Products array rather than this list.
        /// </summary>
        private List<IConnectedBridgeProvisionProduct> ProductsList { get; } = new List<IConnectedBridgeProvisionProduct>();

        public string UserId { get; set; }
        public string AccountId { get; set; }
        public string BusinessId { get; set; }
        /// <summary>
        /// Each read builds a new array, so an array taken before a later AddProduct does not show
        /// the added product.
        /// </summary>
        public IConnectedBridgeProvisionProduct[] Products => ProductsList.ToArray();

        public void AddProduct(IConnectedBridgeProvisionProduct product)
        {
            ProductsList.Add(product);
        }

        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectedBridgeProvisionProduct : IConnectedBridgeProvisionProduct
    {
        private List<IConnectedBridgeProvisionProductInstance> InstancesList { get; } = new List<IConnectedBridgeProvisionProductInstance>();

        public string ProductSubscriptionId { get; set; }
        /// <summary>
        /// Same pattern as Products: a copy of the list at the moment of the read.
        /// </summary>
        public IConnectedBridgeProvisionProductInstance[] ProductInstances => InstancesList.ToArray();

        public void AddInstance(IConnectedBridgeProvisionProductInstance instance)
        {
            InstancesList.Add(instance);
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectedBridgeProvisionProductInstance : IConnectedBridgeProvisionProductInstance
    {
        private List<IConnectedBridgeProvisionProductInstanceLicence> LicencesList { get; } = new List<IConnectedBridgeProvisionProductInstanceLicence>();

        public string Id { get; set; }
        public string TenantId { get; set; }
        public string ProductCode { get; set; }
        public IConnectedBridgeProvisionProductInstanceLicence[] ProductLicences => LicencesList.ToArray();

        public void AddLicence(IConnectedBridgeProvisionProductInstanceLicence licence)
        {
            LicencesList.Add(licence);
        }
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class ConnectedBridgeProvisionProductInstanceLicence : IConnectedBridgeProvisionProductInstanceLicence
    {
        public string Id { get; set; }
        public string ProductLicenseType { get; set; }
        /// <summary>
        /// Not nullable, so a licence whose expiry is never set keeps DateTime.MinValue and is
        /// serialized with that value.
        /// </summary>
        public DateTime Expires { get; set; }
    }
}
