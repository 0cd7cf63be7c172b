/*
 * Request bodies for inviting a user to an account and for changing a user's permissions and
 * roles. Both bodies create their permission object and role lists inline, so these are never null
 * on a new instance. Both constructors set the inherited IgnoreDefaultValue flag to false. Members
 * are public fields, which Newtonsoft serialises by default.
 */
using Sage.HR.Core;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceAccountUserPermissions
    {
        /// <summary>
        /// Required.Always makes Newtonsoft throw when this member is missing on read; a bool is
        /// never null, so it is always written.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool UserManagement;
        [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool SubscriptionManagement;
        [Newtonsoft.Json.JsonProperty(Required = Newtonsoft.Json.Required.Always)]
        public bool CloudConnectionManagement;
    }

    public class OrgServiceAccountUserRoles
    {
        public string ProductInstanceId;
        public string BusinessId;
        public string RoleId;
        public string RoleName;
        public string TenantId;
        public string ProductCode;
    }
    public class OrgServiceUpdateUserRoles
    {
        public string ProductInstanceId;
        public string RoleName;
        public string TenantId;
        public string ProductCode;
    }

    public class OrgServiceAccountUserBody : ApiNewtonsoftJsonBody
    {
        [MinLength(1)]
        [MaxLength(128)]
        public string IssuedBy;
        [Required]
        [MinLength(5)]
        [MaxLength(255)]
        public string Email;
        /// <summary>
        /// At most 5 characters, so a tag such as en-GB just fits.
        /// </summary>
        [MinLength(1)]
        [MaxLength(5)]
        public string Locale;
        public bool AutoAccept;
        public OrgServiceAccountUserPermissions AccountPermissions = new OrgServiceAccountUserPermissions();
        public List<OrgServiceAccountUserRoles> Roles = new List<OrgServiceAccountUserRoles>();

        public OrgServiceAccountUserBody()
        {
            IgnoreDefaultValue = false;
        }
    }

    public class OrgServiceUpdateUserBody : ApiNewtonsoftJsonBody
    {
        public OrgServiceAccountUserPermissions AccountPermissions = new OrgServiceAccountUserPermissions();
        /// <summary>
        /// Roles to grant and roles to revoke travel as separate lists; either may stay empty.
        /// </summary>
        public List<OrgServiceUpdateUserRoles> RolesAdded = new List<OrgServiceUpdateUserRoles>();
        public List<OrgServiceUpdateUserRoles> RolesRemoved = new List<OrgServiceUpdateUserRoles>();

        public OrgServiceUpdateUserBody()
        {
            IgnoreDefaultValue = false;
        }
    }
}
