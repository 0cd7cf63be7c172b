/*
 * Describes, for COM callers, a change to a business user: account permissions plus roles to add
 * and to remove, gathered through AddRole and RemoveRole and read back as arrays.
 */
using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService
{
    [ComVisible(true)]
    [Guid("3229769D-DAB3-476D-A517-867731E5B0BA")]
    public interface IOrgServiceUpdateBusinessUser
    {
        IOrgServiceAccountPermissions AccountPermissions { get; set; }
        IOrgServiceUserRole[] RolesAdded { get; }
        IOrgServiceUserRole[] RolesRemoved { get; }
        void AddRole(IOrgServiceUserRole role);
        void RemoveRole(IOrgServiceUserRole role);
    }
    
}
