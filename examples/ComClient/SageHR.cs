/*
 * Runs one SageHR job, named on the command line, against the Dev environment with a fixed token
 * and tenant, and prints the result. Run creates one manager and takes its four helpers. Each case
 * calls one helper method, loading a request body from a JSON file through Load where the job
 * needs one, and passes the result to Print with that helper's last error message and HTTP code.
 * Print's return value becomes the exit code. Jobs that answer through an out parameter print that
 * value on success and null on failure.
 */
using Newtonsoft.Json;
using PmePaieApiClient.COMModels;
using Sage.HR;
using Sage.HR.ComModels;
using Sage.HR.Models.ConnectedBridge.Com;
using Sage.HR.Models.Erm.Com;
using Sage.HR.Models.OrgService.Com;
using Sage.HR.Models.PayrollDomainServices.Com;
using System;
using System.IO;
using System.Linq;

namespace ComClient
{
    /// <summary>
    /// SageHR jobs: "ComClient SageHR JOB values...", against the local environment (README).
    /// </summary>
    public static class SageHRClient
    {
        // Kept referenced for the whole run: its finalizer would end the process.
        private static readonly SageHR hr = new SageHR();

        /// <summary>
        /// Populating a new T rather than deserializing keeps whatever its constructor set for
        /// every key the file leaves out.
        /// </summary>
        private static T Load<T>(string file) where T : new()
        {
            var value = new T();
            JsonConvert.PopulateObject(File.ReadAllText(file), value);
            return value;
        }

        private static int Print(object result, string lastErrorMessage, int lastHttpErrorCode)
        {
            // Strings, numbers, booleans and DateTime values are IConvertible and are printed as
            // text. Other objects are printed as indented JSON, and a null result prints as
            // "null".
            Console.WriteLine(result is IConvertible ? result.ToString() : JsonConvert.SerializeObject(result, Formatting.Indented));
            Console.WriteLine($"LastErrorMessage: {lastErrorMessage}");
            Console.WriteLine($"LastHttpErrorCode: {lastHttpErrorCode}");
            // Returns 1 when the result is null or the boolean false, and 0 for anything else,
            // including an empty string. For example, UnlinkUser returning false gives 1.
            return result == null || false.Equals(result) ? 1 : 0;
        }

        /// <summary>
        /// "PRODUCT_INSTANCE:ROLE" as a role on that product instance.
        /// </summary>
        private static OrgServiceUserRole Role(string value)
        {
            // A leading '+' or '-' mark, used by user-update, is stripped, so "-pi1:Admin" gives
            // product instance "pi1" and role "Admin". A value without ':' throws
            // IndexOutOfRangeException, and any parts after the second are ignored.
            var parts = value.TrimStart('+', '-').Split(':');
            return new OrgServiceUserRole { ProductInstanceId = parts[0], RoleName = parts[1] };
        }

        public static int Run(string job, string[] values)
        {
            // Client and server share this process: at its end, the server's finalizer must not
            // replace the job's exit code with its own Environment.Exit(0).
            GC.SuppressFinalize(hr);
            // TenantId is set here for every job; invite-employee then replaces it with its first
            // argument.
            ISageHRManager manager = hr.CreateManager(EnEnvironement.Dev, "local-token");
            manager.TenantId = "demo-tenant";
            var erm = manager.ErmHelper;
            var payroll = manager.PayrollServicesHelper;
            var org = manager.OrgServiceHelper;
            var bridge = manager.ConnectedBridgeHelper;
            string token;
            switch (job.ToLowerInvariant())
            {
                case "employee-create":
                    return Print(erm.CreateEmployee(Load<PostEmployee>(values[0])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-update":
                    return Print(erm.UpdateEmployee(values[0], Load<PostEmployee>(values[1])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-hire":
                    return Print(erm.HireEmployee(values[0], Load<PostEmployee>(values[1])), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-address":
                    var address = new PostEmployeeAddress { AddressLine1 = values[1], AddressLine2 = values[2], City = values[3], PostCode = values[4], CountryCode = values[5] };
                    return Print(erm.CreateEmployeeAddress(values[0], address), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employee-email":
                    return Print(erm.CreateEmployeeEmailAddress(values[0], new PostEmployeeEmailAddress { EmailAddress = values[1] }), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "employees":
                    return Print(erm.GetEmployees(), erm.LastErrorMessage, erm.LastHttpErrorCode);
                case "payslip-create":
                    return Print(payroll.CreatePayslip(values[0], Load<Payslip>(values[1]), values[2]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
                case "payslip-update":
                    return Print(payroll.UpdatePayslip(values[0], values[1], Load<Payslip>(values[2]), values[3]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
                case "payslip-delete":
                    return Print(payroll.DeletePayslip(values[0], values[1]), payroll.LastErrorMessage, payroll.LastHttpErrorCode);
                case "provision":
                    var provision = Load<ConnectedBridgeProvision>(values[0]);
                    // Each argument after the JSON file is split on ':', and its first two parts
                    // go to AddPdroductLicence; an argument without ':' throws.
                    foreach (var licence in values.Skip(1).Select(v => v.Split(':')))
                        provision.AddPdroductLicence(licence[0], licence[1]);
                    // ToString gives the result as JSON text, so Print writes it as it is, and a
                    // null result gives exit code 1.
                    return Print(bridge.Provisionning(provision)?.ToString(), bridge.LastErrorMessage, bridge.LastHttpErrorCode);
                case "user-id":
                    // When GetUserId returns false, null is printed and the exit code becomes 1,
                    // whatever the out value holds.
                    return Print(bridge.GetUserId(values[0], out string userId) ? userId : null, bridge.LastErrorMessage, bridge.LastHttpErrorCode);
                case "user-roles":
                    return Print(bridge.GetBusinessUserRole(values[0], values[1]), bridge.LastErrorMessage, bridge.LastHttpErrorCode);
                case "unlink":
                    return Print(bridge.UnlinkUser(values[0], values[1]), bridge.LastErrorMessage, bridge.LastHttpErrorCode);
                case "invite-user":
                    var user = new OrgServiceAccountUser { Email = values[1], IssuedBy = "ComClient", Locale = "fr-FR" };
                    foreach (string role in values.Skip(2))
                        user.AddRole(Role(role));
                    // Same pattern as user-id: the token goes out only when InviteAccountUser
                    // returns true.
                    return Print(org.InviteAccountUser(values[0], user, out token) ? token : null, org.LastErrorMessage, org.LastHttpErrorCode);
                case "invitation-status":
                    return Print(org.GetInvitationStatus(values[0]), org.LastErrorMessage, org.LastHttpErrorCode);
                case "invitation-resend":
                    return Print(org.ResendAccountInvitation(values[0]), org.LastErrorMessage, org.LastHttpErrorCode);
                case "invitation-cancel":
                    return Print(org.DisableAccountInvitation(values[0]), org.LastErrorMessage, org.LastHttpErrorCode);
                case "user-update":
                    var update = new OrgServiceUpdateAccountUser();
                    // values[2] is searched as plain text, so a single argument such as
                    // "UserManagement,CloudConnectionManagement" sets both of those flags.
                    update.AccountPermissions.UserManagement = values[2].Contains("UserManagement");
                    update.AccountPermissions.SubscriptionManagement = values[2].Contains("SubscriptionManagement");
                    update.AccountPermissions.CloudConnectionManagement = values[2].Contains("CloudConnectionManagement");
                    foreach (string role in values.Skip(3))
                        if (role.StartsWith("-"))
                            update.RemoveRole(Role(role));
                        else
                            update.AddRole(Role(role));
                    return Print(org.UpdateAccountUser(values[0], values[1], update), org.LastErrorMessage, org.LastHttpErrorCode);
                case "permissions":
                    return Print(org.GetAccountPermission(values[0], values[1]), org.LastErrorMessage, org.LastHttpErrorCode);
                case "product-instance":
                    return Print(org.GetProductInstanceStatus(values[0], values[1]), org.LastErrorMessage, org.LastHttpErrorCode);
                case "invite-employee":
                    manager.TenantId = values[0];
                    return Print(org.InviteBusinessEmployeeUser(values[1], values[2], values[3], values[4], out token) ? token : null, org.LastErrorMessage, org.LastHttpErrorCode);
                case "licence-expiry":
                    // The formatted date is a non-null string, so this job exits with 0 whenever
                    // the call returns.
                    return Print(org.GetExpirationDate(values[0]).ToString("yyyy-MM-dd"), org.LastErrorMessage, org.LastHttpErrorCode);
            }
            // Reached only for an unknown job, since every case returns.
            Console.WriteLine("SageHR jobs: employee-create, employee-update, employee-hire, employee-address, employee-email, employees, payslip-create, payslip-update, payslip-delete, "
                + "provision, user-id, user-roles, unlink, invite-user, invitation-status, invitation-resend, invitation-cancel, user-update, permissions, product-instance, invite-employee, licence-expiry (see README)");
            return 1;
        }
    }
}
