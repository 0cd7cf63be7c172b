/*
 * Holds three independent account permission flags, each false until set; both OrgService user
 * models create one of these as their default AccountPermissions.
 */
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;

namespace Sage.HR.Models.OrgService.Com
{
    public class OrgServiceAccountPermissions : IOrgServiceAccountPermissions
    {
        /// <summary>
        /// UDC
        /// </summary>
        public bool UserManagement { get; set; }

      
        public bool SubscriptionManagement { get; set; }

        /// <summary>
        /// UDC
        /// </summary>
        public bool CloudConnectionManagement { get; set; }
    }
}
