using Sage.HR.Models.OrgService.Api;
using System;
using System.Collections.Generic;

namespace Sage.HR.Models.ConnectedBridge.Api
{
    /// <summary>
    /// Answer to a provisioning request: the ids created or found, and the product instances with
    /// their licences.
    /// </summary>
    public class ConnectedBridgeResponseBody
    {
        public Guid UserId { get; set; }
        public Guid AccountId { get; set; }
        public Guid BusinessId { get; set; }
        public Guid ProductSubscriptionId { get; set; }
        public List<ConnectedBridgeProductInstanceResponseBody> ProductInstances { get; set; }
    }

    public class ConnectedBridgeProductInstanceResponseBody
    {
        public Guid Id { get; set; }
        public Guid TenantId { get; set; }
        public string ProductCode { get; set; }
        public List<OrgServiceProductLicenceResponse> ProductLicences { get; set; }
    }

    /// <summary>
    /// One user of the users call; each entry of Roles maps a role name to the business it is
    /// held in.
    /// </summary>
    public class ConnectedBridgeGetUserResponse
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public List<Dictionary<string, ConnectedBridgesGetUserRoles>> Roles { get; set; }
    }

    public class ConnectedBridgesGetUserRoles
    {
        public string BusinessId { get; set; }
    }
}
