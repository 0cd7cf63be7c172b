/*
 * Describes, for COM callers, a user to invite onto an account: permissions, issuer, email,
 * locale, and roles that the interface lets callers add only through AddRole.
 */
using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService
{
    [ComVisible(true)]
    [Guid("AD297C9F-E696-479B-9115-81D385DF393C")]
    public interface IOrgServiceAccountUser
    {
        IOrgServiceAccountPermissions AccountPermissions { get; set; }
        string IssuedBy { get; set; }
        string Email { get; set; }
        string Locale { get; set; }
        IOrgServiceUserRole[] Roles { get; }
        void AddRole(IOrgServiceUserRole role);
    }
}
