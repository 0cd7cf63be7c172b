using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService
{
    /// <summary>
    /// One role of a user, scoped by product instance, business, tenant and product code.
    /// </summary>
    [ComVisible(true)]
    [Guid("F453043B-FB05-4F11-BEDE-9B2ED42FE10C")]
    public interface IOrgServiceUserRole
    {
        /// <summary>
        /// Get or set ProductInstanceId
        /// </summary>
        string ProductInstanceId { get; set; }
        /// <summary>
        /// Get or set BusinessId
        /// </summary>
        string BusinessId { get; set; }
        /// <summary>
        /// Get or set RoleName
        /// </summary>
        string RoleName { get; set; }
        /// <summary>
        /// Get or set TenantId
        /// </summary>
        string TenantId { get; set; }
        /// <summary>
        /// Get or set ProductCode
        /// </summary>
        string ProductCode { get; set; }
    }
}
