/*
 * Invitation body for adding an employee to a business with one role. The constructor fills Email
 * and a single role from its arguments. It leaves IssuedBy null, AutoAccept false, and the role's
 * ProductInstanceId and RoleId unset.
 */
using Sage.HR.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceBusinessInvitationEmployeeRole
    {
        public String ProductInstanceId;
        public string RoleId;
        public string RoleName;
        public string TenantId;
        public string ProductCode;
    }
    public class OrgServiceBusinessInvitationEmployee : ApiNewtonsoftJsonBody
    {
        [MinLength(1)]
        [MaxLength(128)]
        public string IssuedBy { get; set; }
        [Required]
        [MinLength(5)]
        [MaxLength(255)]
        public string Email { get; set; }
        public bool AutoAccept { get; set; }
        [MinLength(1)]
        public List<OrgServiceBusinessInvitationEmployeeRole> Roles { get; set; }


        public OrgServiceBusinessInvitationEmployee(string ProductCode, string TenantId, string RoleName, string Email)
        {
            IgnoreDefaultValue = false;
            // The this prefix is needed because the parameter Email hides the property of the same
            // name.
            this.Email = Email;
            Roles = new List<OrgServiceBusinessInvitationEmployeeRole>();
            // In the initializer the left-hand names are the role's members and the right-hand
            // ones are the constructor parameters; this one entry satisfies MinLength(1).
            Roles.Add(
                new OrgServiceBusinessInvitationEmployeeRole
                {
                    ProductCode = ProductCode,
                    TenantId = TenantId,
                    RoleName = RoleName
                }
                );
        }
    }
}
