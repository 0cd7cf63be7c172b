/*
 * Copies org-service user requests into the request bodies for inviting an account user and for
 * changing a business user's permissions and roles. Both methods write into the permission object
 * and role lists of a freshly constructed body without assigning them, so those members must
 * already exist after construction.
 */
using Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService;
using Sage.HR.Models.OrgService.Api;

namespace Sage.HR.Core.Extensions
{
    public static class ExtensionOrgService
    {
        /// <summary>
        /// Invitations always go out with AutoAccept set to true. Roles are copied one by one in
        /// input order, including BusinessId. AccountPermissions and Roles on the input must be
        /// non-null, and an empty Roles list gives a body with no roles.
        /// </summary>
        public static OrgServiceAccountUserBody ToInviteAccountUserBody(this IOrgServiceAccountUser AccountUser)
        {
            var body = new OrgServiceAccountUserBody();

            body.IssuedBy = AccountUser.IssuedBy;
            body.Email = AccountUser.Email;
            body.Locale = AccountUser.Locale;

            body.AutoAccept = true;

            body.AccountPermissions.UserManagement = AccountUser.AccountPermissions.UserManagement;
            body.AccountPermissions.SubscriptionManagement = AccountUser.AccountPermissions.SubscriptionManagement;
            body.AccountPermissions.CloudConnectionManagement = AccountUser.AccountPermissions.CloudConnectionManagement;

            foreach (var role in AccountUser.Roles)
            {
                body.Roles.Add(new OrgServiceAccountUserRoles
                {
                    BusinessId = role.BusinessId,
                    ProductCode = role.ProductCode,
                    ProductInstanceId = role.ProductInstanceId,
                    RoleName = role.RoleName,
                    TenantId = role.TenantId
                });
            }

            return body;
        }
        /// <summary>
        /// Copies the three permission flags and both role lists. Update roles carry no BusinessId.
        /// Added and removed roles are copied independently, so a role present in both lists is
        /// sent in both, and both input lists must be non-null.
        /// </summary>
        public static OrgServiceUpdateUserBody ToUpdateUserBody(this IOrgServiceUpdateBusinessUser UpdateUser)
        {
            var body = new OrgServiceUpdateUserBody();

            body.AccountPermissions.UserManagement = UpdateUser.AccountPermissions.UserManagement;
            body.AccountPermissions.CloudConnectionManagement = UpdateUser.AccountPermissions.CloudConnectionManagement;
            body.AccountPermissions.SubscriptionManagement = UpdateUser.AccountPermissions.SubscriptionManagement;

            foreach (var role in UpdateUser.RolesAdded)
            {
                body.RolesAdded.Add(new OrgServiceUpdateUserRoles
                {
                    ProductCode = role.ProductCode,
                    ProductInstanceId = role.ProductInstanceId,
                    RoleName = role.RoleName,
                    TenantId = role.TenantId
                });
            }

            foreach (var role in UpdateUser.RolesRemoved)
            {
                body.RolesRemoved.Add(new OrgServiceUpdateUserRoles
                {
                    ProductCode = role.ProductCode,
                    ProductInstanceId = role.ProductInstanceId,
                    RoleName = role.RoleName,
                    TenantId = role.TenantId
                });
            }

            return body;
        }
    }
}
