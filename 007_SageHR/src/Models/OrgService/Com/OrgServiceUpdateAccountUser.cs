/*
 * Collects an account user's role changes for an update: AddRole appends to the added list and
 * RemoveRole to the removed list, with no duplicate or overlap check, so adding then removing the
 * same role leaves it in both lists. RolesAdded and RolesRemoved return fresh array copies, and
 * the constructor creates both lists and a default permissions object so none of them starts null.
 */
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Sage.HR.Models.OrgService.Com
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class OrgServiceUpdateAccountUser : IOrgServiceUpdateBusinessUser
    {
        private List<IOrgServiceUserRole> RolesAddedList { get; set; }
        private List<IOrgServiceUserRole> RolesRemovedList { get; set; }

        public IOrgServiceUserRole[] RolesAdded
        {
            get { return RolesAddedList.ToArray(); }

        }
        public IOrgServiceUserRole[] RolesRemoved
        {
            get { return RolesRemovedList.ToArray(); }

        }

        public IOrgServiceAccountPermissions AccountPermissions { get; set; }

        public OrgServiceUpdateAccountUser()
        {
            this.RolesAddedList = new List<IOrgServiceUserRole>();
            this.RolesRemovedList = new List<IOrgServiceUserRole>();
            this.AccountPermissions = new OrgServiceAccountPermissions();
        }
        public void AddRole(IOrgServiceUserRole role)
        {
            this.RolesAddedList.Add(role);
        }
        public void RemoveRole(IOrgServiceUserRole role)
        {
            this.RolesRemovedList.Add(role);
        }
    }
}
