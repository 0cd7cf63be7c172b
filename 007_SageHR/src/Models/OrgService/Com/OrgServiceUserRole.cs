using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.OrgService.Com
{
    /// <summary>
    /// One role a user holds on a product instance, as passed to and from COM callers.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class OrgServiceUserRole : IOrgServiceUserRole
    {
        /// <summary>
        /// Sage Business Cloud Payroll instance ID.
        /// </summary>
        public string ProductInstanceId { get; set; }

        /// <summary>
        /// Business ID where payroll is located. 
        /// </summary>
        public string BusinessId { get; set; }

        /// <summary>
        /// Role name or user permissions depending on product. 
        /// </summary>
        public string RoleName { get; set; }

        /// <summary>
        /// Tenant ID the user belongs to.
        /// </summary>
        public string TenantId { get; set; }

        /// <summary>
        /// Product within application. Links to user management within Sage Launchpad. 
        /// </summary>
        public string ProductCode { get; set; }
    }
}
