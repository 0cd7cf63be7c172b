/*
 * COM-visible contract for the bridge helper: provisioning products, resolving a user id from an
 * email, reading a user's roles on a business and unlinking a user, with the last error message
 * and HTTP code readable afterwards.
 */
using PmePaieApiClient.Helper.COMModels;
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.ConnectedBridge
{
    [Guid("03299939-A452-4080-8833-85A932436147")]
    [ComVisible(true)]
    public interface IConnectedBridgeHelper : IApiHelper
    {
        IConnectedBridgeProvisionResult Provisionning(IConnectedBridgeProvision provision);
        bool GetUserId(string UserEmail, out string UserId);
        bool UnlinkUser(string BusinessId, string UserId);
        /// <summary>
        /// Get Roles of User on a Business
        /// </summary>
        string[] GetBusinessUserRole(string BusinessId, string UserEmail);
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
