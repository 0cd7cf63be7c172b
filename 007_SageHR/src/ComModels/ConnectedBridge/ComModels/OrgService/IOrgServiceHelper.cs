/*
 * COM-visible contract for account and invitation work. Inviting an account user or a business
 * employee hands back a token through an out parameter, and that token is what
 * ResendAccountInvitation, DisableAccountInvitation and GetInvitationStatus take. The contract
 * also updates account users and reads permissions, product instance status and an account's
 * expiration date, with LastErrorMessage and LastHttpErrorCode alongside.
 */
using PmePaieApiClient.Helper.COMModels;
using Sage.HR.Models.OrgService.Com;
using System;
using System.Runtime.InteropServices;

namespace Sage.HR.ComModels.ConnectedBridge.ComModels.OrgService
{
    [Guid("72CEDC03-BB75-40EE-805B-706E5E952F0C")]
    [ComVisible(true)]
    public interface IOrgServiceHelper : IApiHelper
    {
        bool InviteAccountUser(string AccountId, IOrgServiceAccountUser user, out string token);
        bool ResendAccountInvitation(string token);
        bool DisableAccountInvitation(string token);
        InvitationStatus GetInvitationStatus(string token);
        bool UpdateAccountUser(string AccountId, string UserId, IOrgServiceUpdateBusinessUser user);
        IOrgServiceAccountPermissions GetAccountPermission(string AccountId, string UserId);
        ProductInstanceStatus GetProductInstanceStatus(string AccountId, string ProductInstanceId);
        bool InviteBusinessEmployeeUser(string ProductCode, string BusinessId, string EmployeeEmail, string EmployeeRole, out string Token);
        DateTime GetExpirationDate(string AccountId);
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
