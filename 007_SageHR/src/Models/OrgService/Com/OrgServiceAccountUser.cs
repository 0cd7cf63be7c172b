/*
 * Account user model for COM clients: plain settable fields plus a role list that only AddRole
 * grows, exposed as the Roles array through the interface.
 */
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.OrgService.Com
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class OrgServiceAccountUser : IOrgServiceAccountUser
    {
        private List<IOrgServiceUserRole> RolesList { get; set; }

        /// <summary>
        /// Separate from AccountPermissions.UserManagement; nothing keeps the two flags in step.
        /// </summary>
        public bool UserManagement { get; set; }
        public string IssuedBy { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// User localisation, currencies, date format , languages
        /// </summary>
        public string Locale { get; set; }


        /// <summary>
        /// Explicit implementation, so Roles is reachable only through IOrgServiceAccountUser; each
        /// read returns a new array, and changes to that array never reach RolesList.
        /// </summary>
        IOrgServiceUserRole[] IOrgServiceAccountUser.Roles
        {
            get { return RolesList.ToArray(); }

        }

        public IOrgServiceAccountPermissions AccountPermissions { get; set; }

        public OrgServiceAccountUser()
        {
            this.RolesList = new List<IOrgServiceUserRole>();
            this.AccountPermissions = new OrgServiceAccountPermissions();
        }
        public void AddRole(IOrgServiceUserRole role)
        {
            this.RolesList.Add(role);
        }
    }
}
