using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService
{
    /// <summary>
    /// Flags for account-level permissions, shared between invitation and user-update calls.
    /// </summary>
    [ComVisible(true)]
    [Guid("619A8F89-2545-4254-938A-F01018E64E52")]
    public interface IOrgServiceAccountPermissions
    {
        /// <summary>
        /// Allow or not UserManagement
        /// </summary>
        bool UserManagement { get; set; }
        /// <summary>
        /// Allow or not SubscriptionManagement
        /// </summary>
        bool SubscriptionManagement { get; set; }
        /// <summary>
        /// Allow or not CloudConnectionManagement
        /// </summary>
        bool CloudConnectionManagement { get; set; }
    }
}
