/*
 * Result of looking up an account invitation by its token. It records who sent the invitation and
 * to which email, the businesses, roles and account permissions it covers, and its lifecycle
 * stamps. Roles and AccountPermissions use the nested Role and Accountpermissions classes.
 */
using System;

namespace Sage.HR.Models.OrgService.Api
{
    public class OrgServiceAccountInvitationByTokenResult
    {
        public string BusinessIdentifier { get; set; }
        public string TargetBusinessId { get; set; }
        public string SourceBusinessId { get; set; }
        public Role[] Roles { get; set; }
        public string Id { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string Locale { get; set; }
        public string SenderName { get; set; }
        public string TransferType { get; set; }
        public string InviteType { get; set; }
        /// <summary>
        /// ExpiresAt and CreatedAt are DateTime and stay DateTime.MinValue if absent; the other
        /// stamps are strings, so a missing value simply stays null.
        /// </summary>
        public DateTime ExpiresAt { get; set; }
        public string CancelledAt { get; set; }
        public string FailedAt { get; set; }
        public string CompletedAt { get; set; }
        public string IssuedBy { get; set; }
        public string AcceptedAt { get; set; }
        public Accountpermissions AccountPermissions { get; set; }
        /// <summary>
        /// Typed as object, so no shape is fixed for the accepting party.
        /// </summary>
        public object AcceptedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public string CreatedBy { get; set; }
        public string UpdatedAt { get; set; }
        public string UpdatedBy { get; set; }
        public string DeclinedAt { get; set; }
        public string DeclinedBy { get; set; }

        public class Accountpermissions
        {
            public bool CloudConnectionManagement { get; set; }
            public bool SubscriptionManagement { get; set; }
            public bool UserManagement { get; set; }
        }

        public class Role
        {
            public string BusinessId { get; set; }
            public string ProductInstanceId { get; set; }
            public string RoleId { get; set; }
        }
    }
}
