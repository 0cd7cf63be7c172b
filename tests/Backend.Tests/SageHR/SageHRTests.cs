/*
 * Tests the HR managers against the local server: employee records, payslips, provisioning of
 * accounts, businesses and products, roles, permissions and invitations. Each test takes a manager
 * from the shared hr instance, and by default gives it a fresh GUID tenant so its employees are
 * kept apart from other tests. Provision sends a provisioning request and returns the account,
 * business, user and product-instance ids that later calls use. A failed call returns null, false
 * or an Error status; the test then reads LastHttpErrorCode and LastErrorMessage from the helper
 * or the manager.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.COMModels;
using Sage.HR.ComModels;
using Sage.HR.ConnectedBridge.ComModels.ConnectedBridge;
using Sage.HR.Models.ConnectedBridge.Com;
using Sage.HR.Core.Extensions;
using Sage.HR.Models.Erm.Api;
using Sage.HR.Models.Erm.Com;
using Sage.HR.Models.OrgService.Com;
using Sage.HR.Models.PayrollDomainServices.Com;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Backend.Tests.SageHR
{
    [Collection("stubs")]
    public class SageHRTests
    {
        // Kept for the whole run and never finalized: a SageHR's finalizer ends the process
        // (ComLifetimeManager). A SageHR keeps its first manager, so the refused calls get their own.
        private static readonly Sage.HR.SageHR hr = new Sage.HR.SageHR();
        /// <summary>
        /// Used only for the call made with an empty token, whose manager must not be hr's.
        /// </summary>
        private static readonly Sage.HR.SageHR withoutToken = new Sage.HR.SageHR();

        static SageHRTests()
        {
            // The static constructor runs before either field is used by a test, so no finalizer
            // ever runs for these instances.
            GC.SuppressFinalize(hr);
            GC.SuppressFinalize(withoutToken);
        }

        /// <summary>
        /// Passing a tenant lets a test work inside one provisioned instance's tenant. With no
        /// tenant, a new GUID is used, which is what lets the first Erm test expect exactly one
        /// employee.
        /// </summary>
        private static ISageHRManager Manager(string tenant = null)
        {
            var manager = hr.CreateManager(EnEnvironement.Dev, "token-test");
            manager.TenantId = tenant ?? Guid.NewGuid().ToString();
            return manager;
        }

        private static PostEmployee Employee(string name, string position = "Comptable")
        {
            // Only the name and position change between calls; the employee code and start date
            // are the same for every employee.
            var employee = new PostEmployee { Name = name, EmployeeCode = "E1", WorkStartDate = "2025-09-01", Position = position };
            // Person is written without being created here, so a new PostEmployee already holds
            // one.
            employee.Person.FirstNames = "Jeanne";
            employee.Person.LastNames = "Martin";
            return employee;
        }

        private static string Pdf()
        {
            // A fresh GUID name per call, so each upload gets its own file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // Writes only a PDF header and end-of-file marker, which is enough to upload as a PDF.
            File.WriteAllText(file, "%PDF-1.4\n%%EOF\n");
            return file;
        }

        [Fact]
        public void Erm_CreateUpdateHireAddressEmail_ListedBackWithAll()
        {
            var erm = Manager().ErmHelper;
            string id = erm.CreateEmployee(Employee("Jeanne Martin"));
            Assert.NotNull(id);
            // The update replaces both the name and the position.
            Assert.True(erm.UpdateEmployee(id, Employee("Jeanne Martin-Roux", "Cheffe comptable")));
            var hire = Employee("Jeanne Martin-Roux", "Cheffe comptable");
            hire.IsActive = true;
            // Hiring sends the employee again, with IsActive set.
            Assert.True(erm.HireEmployee(id, hire));
            string addressId = erm.CreateEmployeeAddress(id, new PostEmployeeAddress { AddressLine1 = "12 rue des Lilas", City = "Lyon", PostCode = "69003", CountryCode = "FR" });
            string emailId = erm.CreateEmployeeEmailAddress(id, new PostEmployeeEmailAddress { EmailAddress = "jeanne@exemple.fr" });

            // Single passes only because the tenant is new and holds this one employee.
            var listed = Assert.Single(erm.GetEmployees());
            Assert.Equal(id, listed.Id);
            Assert.Equal("Jeanne Martin-Roux", listed.Name);
            Assert.Equal("Cheffe comptable", listed.Position);
            Assert.True(listed.IsActive);
            Assert.Equal("Martin", listed.Person.LastNames);
            // The listing returns the address and email under the ids their create calls returned.
            Assert.Equal(addressId, listed.Address.Id);
            Assert.Equal("Lyon", listed.Address.City);
            Assert.Equal(emailId, listed.ProEmail.Id);
            Assert.Equal("jeanne@exemple.fr", listed.ProEmail.Email);
        }

        [Fact]
        public void Payslip_CreateWithPdfUpdateDelete()
        {
            var manager = Manager();
            string employee = manager.ErmHelper.CreateEmployee(Employee("Paul Durand"));
            var payroll = manager.PayrollServicesHelper;
            var payslip = new Payslip
            {
                FirstNames = "Paul", LastNames = "Durand", FacilityName = "Atelier", Postcode = "69003", TotalGross = 2850m,
                PaymentDate = new DateTime(2025, 9, 30), PeriodStartDate = new DateTime(2025, 9, 1), PeriodEndDate = new DateTime(2025, 9, 30)
            };

            // Creating with a file path uploads the PDF as well, then returns the payslip id.
            string id = payroll.CreatePayslip(employee, payslip, Pdf());
            Assert.NotNull(id);
            // The first file is in place: a second first upload is refused, a replacement is taken.
            Assert.False(payroll.UploadPayslip(employee, id, Pdf(), false));
            Assert.Equal(409, payroll.LastHttpErrorCode);
            payslip.TotalGross = 2900m;
            // Update takes a new file and replaces the stored one.
            Assert.True(payroll.UpdatePayslip(employee, id, payslip, Pdf()));
            // A file that cannot be sent fails the creation and the update.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            // The create fails on the missing file and returns null.
            Assert.Null(payroll.CreatePayslip(employee, payslip, missing));
            Assert.False(payroll.UpdatePayslip(employee, id, payslip, missing));
            Assert.True(payroll.DeletePayslip(employee, id));
            // The payslip is already gone, so a second delete gives false with 404.
            Assert.False(payroll.DeletePayslip(employee, id));
            Assert.Equal(404, payroll.LastHttpErrorCode);
        }

        [Fact]
        public void Erm_EmployeeListReadAcrossTwoPages()
        {
            var erm = Manager().ErmHelper;
            // The test name says 27 employees span two pages, so GetEmployees must follow to the
            // next page.
            var ids = Enumerable.Range(1, 27).Select(i => erm.CreateEmployee(Employee("Salarié " + i))).ToList();
            var listed = erm.GetEmployees();
            // The listing keeps creation order across the page boundary.
            Assert.Equal(ids, listed.Select(e => e.Id));
            Assert.Equal("Salarié 27", listed[26].Name);
        }

        [Fact]
        public void Erm_ListingMapsAddressPhoneAndEmailTypes()
        {
            // Id and Number hold the same text, so each assertion shows which entry landed in
            // which slot.
            EmployeeResponsePhonenumber Phone(string type, string number) => new EmployeeResponsePhonenumber { Id = number, Number = number, PhoneNumberType = new EmployeeResponsePhonenumbertype { Id = type } };
            var response = new EmployeeResponse
            {
                Id = "e1",
                Addresses = new[]
                {
                    new EmployeeResponseAddress { Id = "work", City = "Paris", AddressTypes = new[] { new AddressType { Id = "other" } } },
                    new EmployeeResponseAddress { Id = "home", City = "Lyon", AddressTypes = new[] { new AddressType { Id = "bdb20625-53dd-82d6-aed1-8c89c8f25877" } } },
                    new EmployeeResponseAddress { Id = "home2", City = "Nice", AddressTypes = new[] { new AddressType { Id = "bdb20625-53dd-82d6-aed1-8c89c8f25877" } } },
                },
                PhoneNumbers = new[]
                {
                    Phone("81ac0619-ec17-4aa2-be52-e9ed41215850", "pro"),
                    Phone("7b54beb0-a25a-4ac8-189f-081be47f9914", "mobile"),
                    Phone("0e37a884-c843-eedd-6f27-402099064b33", "perso"),
                    Phone("unknown", "fax"),
                },
                EmailAddresses = new[]
                {
                    new EmployeeResponseEmailaddress { Id = "m1", EmailAddress = "a@exemple.fr", EmailType = new EmployeeResponseEmailtype { Id = "1316c18b-a865-fd91-c16e-aab0e7c9fd87" } },
                    new EmployeeResponseEmailaddress { Id = "m2", EmailAddress = "b@exemple.fr", EmailType = new EmployeeResponseEmailtype { Id = "unknown" } },
                },
            };

            // The mapping runs locally without the server. The address typed "other" is skipped,
            // and of the two addresses sharing one type id, the first ("home") is taken. Each of
            // the three known phone type ids fills its own slot, the "unknown" fax fills none of
            // the checked slots, and the email with an unknown type leaves PersEmail null.
            var employee = response.ToGetEmployee();
            Assert.Equal("home", employee.Address.Id);
            Assert.Equal("Lyon", employee.Address.City);
            Assert.Equal("pro", employee.ProPhoneNumber.Number);
            Assert.Equal("mobile", employee.MobileNumber.Number);
            Assert.Equal("perso", employee.PersPhoneNumber.Number);
            Assert.Equal("a@exemple.fr", employee.ProEmail.Email);
            Assert.Null(employee.PersEmail);
        }

        [Fact]
        public void Manager_CustomerIdReadsBackAsSetAndSaltsTheLogKey()
        {
            var manager = Manager();
            // CustomerId is set on the manager and also copied into the static
            // ApiClientManager.CustomerId.
            manager.CustomerId = "CLI-42";
            Assert.Equal("CLI-42", manager.CustomerId);
            // The static copy is the id followed by the GUID of ISageHRManager, so the same
            // "CLI-42" gives a distinct key.
            Assert.Equal("CLI-42" + typeof(ISageHRManager).GUID, ApiClientManager.CustomerId);
        }

        [Fact]
        public void Erm_RefusedCallsReachLastErrorMessageAndCode()
        {
            // An empty token makes the server refuse the calls.
            var refused = withoutToken.CreateManager(EnEnvironement.Dev, "");
            refused.TenantId = "t";
            Assert.Null(refused.ErmHelper.CreateEmployee(Employee("Sans jeton")));
            Assert.Equal(401, refused.ErmHelper.LastHttpErrorCode);
            // The 401 is seen both on the helper and on the manager that owns it.
            Assert.Equal(401, refused.LastHttpErrorCode);

            var erm = Manager().ErmHelper;
            // The employee id is a new GUID that names no employee, so the address create gets 404
            // and a message.
            Assert.Null(erm.CreateEmployeeAddress(Guid.NewGuid().ToString(), new PostEmployeeAddress { AddressLine1 = "1 rue" }));
            Assert.Equal(404, erm.LastHttpErrorCode);
            Assert.NotEmpty(erm.LastErrorMessage);
        }

        /// <summary>
        /// A new address per call, so users never collide between tests or runs.
        /// </summary>
        private static string Email() => Guid.NewGuid().ToString("N") + "@exemple.fr";

        /// <summary>
        /// The business code is used both as ExternalId and in the backoffice id ("b1" gives
        /// "CLI-b1"). Each product gets one "Standard" licence. The call goes through a fresh
        /// Manager, so each provisioning starts in a new tenant.
        /// </summary>
        private static IConnectedBridgeProvisionResult Provision(string email, string business, params string[] products)
        {
            var provision = new ConnectedBridgeProvision();
            provision.User.Email = email;
            provision.User.LastName = "Martin";
            provision.Business.Name = "Atelier " + business;
            provision.Business.ExternalId = business;
            provision.ProductSubscription.BackofficeId = "CLI-" + business;
            provision.ProductSubscription.BackofficeSource = "Paie";
            foreach (string product in products)
                provision.AddPdroductLicence(product, "Standard");
            return Manager().ConnectedBridgeHelper.Provisionning(provision);
        }

        /// <summary>
        /// Binds the role to the first instance of the first product, so it only makes sense after
        /// a successful Provision.
        /// </summary>
        private static OrgServiceUserRole Role(IConnectedBridgeProvisionResult result, string name) =>
            new OrgServiceUserRole { ProductInstanceId = result.Products[0].ProductInstances[0].Id, RoleName = name };

        [Fact]
        public void Bridge_ProvisionFindUserGiveRoleThenUnlink()
        {
            string email = Email();
            var result = Provision(email, "b1", "sbc_sagehr", "sbc_payroll");
            // Both products come back under one subscription.
            Assert.Equal(2, result.Products.Length);
            Assert.Equal(result.Products[0].ProductSubscriptionId, result.Products[1].ProductSubscriptionId);
            var instances = result.Products.SelectMany(p => p.ProductInstances).ToList();
            // One instance per product, in the order the product codes were passed.
            Assert.Equal(new[] { "sbc_sagehr", "sbc_payroll" }, instances.Select(i => i.ProductCode));
            Assert.All(instances, i => Assert.Equal("Standard", Assert.Single(i.ProductLicences).ProductLicenseType));

            var manager = Manager();
            var bridge = manager.ConnectedBridgeHelper;
            // The upper-cased email still finds the user, so the lookup ignores case.
            Assert.True(bridge.GetUserId(email.ToUpperInvariant(), out string userId));
            Assert.Equal(result.UserId, userId);
            var update = new OrgServiceUpdateAccountUser();
            update.AddRole(Role(result, "Manager"));
            // A role added through the org service shows up in the business roles read through the
            // bridge.
            Assert.True(manager.OrgServiceHelper.UpdateAccountUser(result.AccountId, userId, update));
            Assert.Equal(new[] { "Manager" }, bridge.GetBusinessUserRole(result.BusinessId, email));

            // Unlinking removes the user's roles in that business; a second unlink has nothing to
            // remove and gets 404.
            Assert.True(bridge.UnlinkUser(result.BusinessId, userId));
            Assert.Empty(bridge.GetBusinessUserRole(result.BusinessId, email));
            Assert.False(bridge.UnlinkUser(result.BusinessId, userId));
            Assert.Equal(404, bridge.LastHttpErrorCode);
        }

        [Fact]
        public void OrgService_InvitationResentThenCancelled()
        {
            var result = Provision(Email(), "b2", "sbc_sagehr");
            var org = Manager().OrgServiceHelper;
            var user = new OrgServiceAccountUser { Email = Email(), IssuedBy = "Paie", Locale = "fr-FR" };
            user.AddRole(Role(result, "Manager"));
            // The invitation token returned here is what the status, resend and cancel calls take.
            Assert.True(org.InviteAccountUser(result.AccountId, user, out string token));
            Assert.Equal(InvitationStatus.Pending, org.GetInvitationStatus(token));
            Assert.True(org.ResendAccountInvitation(token));
            Assert.Equal(InvitationStatus.Pending, org.GetInvitationStatus(token));
            Assert.True(org.DisableAccountInvitation(token));
            Assert.Equal(InvitationStatus.Canceled, org.GetInvitationStatus(token));
            // Resending a cancelled invitation is refused with 409.
            Assert.False(org.ResendAccountInvitation(token));
            Assert.Equal(409, org.LastHttpErrorCode);
            // An unknown token gives the Error status, with 404 kept as the last code.
            Assert.Equal(InvitationStatus.Error, org.GetInvitationStatus(Guid.NewGuid().ToString()));
            Assert.Equal(404, org.LastHttpErrorCode);
        }

        [Fact]
        public void OrgService_PermissionsProductInstanceAndEmployeeInvitation()
        {
            var result = Provision(Email(), "b3", "sbc_sagehr");
            var instance = result.Products[0].ProductInstances[0];
            // The manager works in the tenant of the provisioned instance rather than a new one.
            var org = Manager(instance.TenantId).OrgServiceHelper;
            var update = new OrgServiceUpdateAccountUser();
            update.AccountPermissions.UserManagement = true;
            update.AccountPermissions.CloudConnectionManagement = true;
            // This update sets two permissions and no roles.
            Assert.True(org.UpdateAccountUser(result.AccountId, result.UserId, update));
            var permissions = org.GetAccountPermission(result.AccountId, result.UserId);
            Assert.True(permissions.UserManagement);
            // SubscriptionManagement was never set, so it reads back false.
            Assert.False(permissions.SubscriptionManagement);
            Assert.True(permissions.CloudConnectionManagement);

            Assert.Equal(ProductInstanceStatus.Active, org.GetProductInstanceStatus(result.AccountId, instance.Id));
            // An employee invitation for the business also returns a pending token.
            Assert.True(org.InviteBusinessEmployeeUser("sbc_sagehr", result.BusinessId, Email(), "Employee", out string token));
            Assert.Equal(InvitationStatus.Pending, org.GetInvitationStatus(token));
        }

        [Fact]
        public void OrgService_ExpiryReadOnlyFromAProvisionedHrLicence()
        {
            string email = Email();
            var payroll = Provision(email, "b4", "sbc_payroll");
            var org = Manager().OrgServiceHelper;
            // An account with only the payroll product has no expiry, so DateTime.MinValue is
            // returned.
            Assert.Equal(DateTime.MinValue, org.GetExpirationDate(payroll.AccountId));
            var sageHr = Provision(email, "b5", "sbc_sagehr");
            // Provisioning the same email again joins the existing account, even for another
            // business.
            Assert.Equal(payroll.AccountId, sageHr.AccountId);
            // Once an HR licence exists, the expiry is that licence's Expires.
            Assert.Equal(sageHr.Products[0].ProductInstances[0].ProductLicences[0].Expires, org.GetExpirationDate(payroll.AccountId));
        }

        [Fact]
        public void Bridge_RolesOfAUserInOneBusinessOnly()
        {
            string email = Email();
            var first = Provision(email, "b6", "sbc_sagehr");
            var second = Provision(email, "b7", "sbc_sagehr");
            // One user in one account, but two separate businesses.
            Assert.NotEqual(first.BusinessId, second.BusinessId);
            var manager = Manager();
            var update = new OrgServiceUpdateAccountUser();
            update.AddRole(Role(first, "Manager"));
            update.AddRole(Role(first, "Payroll"));
            update.AddRole(Role(second, "Employee"));
            Assert.True(manager.OrgServiceHelper.UpdateAccountUser(first.AccountId, first.UserId, update));
            // A new update object carries only the removal, so roles added earlier are kept unless
            // removed.
            update = new OrgServiceUpdateAccountUser();
            update.RemoveRole(Role(first, "Manager"));
            Assert.True(manager.OrgServiceHelper.UpdateAccountUser(first.AccountId, first.UserId, update));

            // Roles are read per business: the first keeps Payroll after Manager is removed, and
            // the second keeps only Employee.
            Assert.Equal(new[] { "Payroll" }, manager.ConnectedBridgeHelper.GetBusinessUserRole(first.BusinessId, email));
            Assert.Equal(new[] { "Employee" }, manager.ConnectedBridgeHelper.GetBusinessUserRole(second.BusinessId, email));
        }
    }
}
