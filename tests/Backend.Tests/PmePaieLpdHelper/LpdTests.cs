/*
 * Runs the LPD helper's workflows against an HTTP service on loopback port 3000: activation of a
 * registered subscription, token renewal, employee synchronisation and control polling, payslip
 * upload and error reporting. It also runs the executable's COM registration under Mono. Register
 * posts a new subscription with a known activation key; Activate and Activated turn it into a
 * manager that holds the returned API key and token, which the workflow tests start from. In the
 * failing cases checked here the helper returns null and keeps the HTTP code and message, and the
 * manager gets them as well where that is asserted.
 */
using PmePaieApiClient.COMModels;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels;
using PmePaieLpdHelper.ComModels.Activate;
using PmePaieLpdHelper.Models.Activate;
using PmePaieLpdHelper.Models.Bulletin.Com;
using PmePaieLpdHelper.Models.Salarie;
using PmePaieLpdHelper.Models.Salarie.Com;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Text;
using Xunit;

namespace Backend.Tests.PmePaieLpdHelper
{
    [Collection("stubs")]
    public class LpdTests
    {
        /// <summary>
        /// One shared client, used only to post subscriptions to the service's own route.
        /// </summary>
        private static readonly HttpClient stub = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:3000/") };

        /// <summary>
        /// Both arguments default to empty, which is what a manager that is not yet activated uses.
        /// </summary>
        private static ILdpHelperManager Manager(string apiKey = "", string token = "")
        {
            var lpd = new Lpd();
            // Never finalized: an Lpd's finalizer ends the process (ComLifetimeManager), which at
            // unload crashes the test host.
            GC.SuppressFinalize(lpd);
            var manager = lpd.CreateManager(EnEnvironement.Local, token);
            manager.ApiKey = apiKey;
            return manager;
        }

        /// <summary>
        /// Registers a subscription through the stand-in's own route, as the purchase would.
        /// </summary>
        private static string Register()
        {
            // A new 32-digit hex id for each call, so subscriptions from different tests never
            // collide.
            string id = Guid.NewGuid().ToString("N");
            // The doubled braces are literal JSON braces. Result blocks until the post completes,
            // and EnsureSuccessStatusCode throws if registration fails, so a broken set-up stops
            // the test right here.
            stub.PostAsync("stub/lpd/subscriptions", new StringContent($"{{\"subscriptionId\":\"{id}\",\"activationKey\":\"key-{id}\"}}", Encoding.UTF8, "application/json"))
                .Result.EnsureSuccessStatusCode();
            return id;
        }

        private static (IActivateResponse response, ILdpHelperManager manager) Activate(string subscription, string key)
        {
            var manager = Manager();
            // The subscription id must be set on the manager before Activation is called.
            manager.subscription_id = subscription;
            return (manager.activateHelper.Activation(new Activate { activationKey = key }), manager);
        }

        /// <summary>
        /// The key "key-" + id matches the one Register sent. A fresh manager is then built from
        /// the returned apiKey and token.
        /// </summary>
        private static ILdpHelperManager Activated()
        {
            string id = Register();
            var response = Activate(id, "key-" + id).response;
            return Manager(response.apiKey, response.token);
        }

        private static SalarieItem Salarie(string identifier, string email) =>
            new SalarieItem { identifier = identifier, firstName = "Jean", lastName = "Martin", email = email, active = true, sendingMode = "DIGIPOSTE" };

        [Fact]
        public void Activation_ReturnsApiKeyAndToken()
        {
            string id = Register();
            var response = Activate(id, "key-" + id).response;
            Assert.False(string.IsNullOrEmpty(response.apiKey));
            Assert.False(string.IsNullOrEmpty(response.token));
        }

        [Fact]
        public void GetNewToken_ReturnsAnotherToken()
        {
            var manager = Activated();
            string token = manager.tokenHelper.GetNewToken();
            Assert.False(string.IsNullOrEmpty(token));
            // The new token differs from the one the manager was created with.
            Assert.NotEqual(manager.token, token);
        }

        [Fact]
        public void SynchroniseSalarie_ReturnsRequestId()
        {
            var societe = new SalarieSociete();
            societe.AddItem("12345678900012", Salarie("M1", "m1@example.com"));
            Assert.False(string.IsNullOrEmpty(Activated().salarieHelper.SynchroniseSalarie(societe)));
        }

        [Fact]
        public void MakeControleSalarie_PollsUntilDoneAndWalksAnomalies()
        {
            var manager = Activated();
            var societe = new SalarieSociete();
            societe.AddItem("12345678900012", Salarie("M1", "m1@example.com"));
            // M2's address is malformed, so it is the only employee the control should report.
            societe.AddItem("12345678900012", Salarie("M2", "not-an-email"));
            // The request id from the synchronisation is what the control reads.
            manager.request_id = manager.salarieHelper.SynchroniseSalarie(societe);

            // The test expects this call to return only once the status is DONE.
            var result = manager.controleSalarieHelper.MakeControleSalarie();

            Assert.Equal("DONE", result.statut);
            // The getters index company, then employee within it, then anomaly: (0, 0, 0) is the
            // first anomaly of the first employee in anomaly for the first company.
            Assert.Equal(1, result.GetNbCompanies());
            Assert.Equal("false", result.GetSuccessCompanie(0));
            Assert.Equal(1, result.GetNbEmployees(0));
            Assert.Equal("M2", result.GetMatriculeSalarieEnAnomalie(0, 0));
            Assert.StartsWith("email", result.GetAnomalieSalarieEnAnomalie(0, 0, 0));
        }

        [Fact]
        public void EnvoiBulletins_ZipsCompagnonBesideThePayslips()
        {
            // The payslips sit in a bs subfolder of a unique parent, so the parent can be checked
            // for leftover files.
            string parent = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string folder = Directory.CreateDirectory(Path.Combine(parent, "bs")).FullName;
            File.WriteAllText(Path.Combine(folder, "M1.pdf"), "bulletin");
            var manager = Activated();
            // The helper reads payslips from this folder.
            manager.Chemin_bulletins = folder;
            var bulletin = new Bulletin { nameGroup = "G", period = "202601" };
            bulletin.AddDocument("12345678900012", new BulletinsDocument { fileName = "M1.pdf", typeDocument = "BS", refNumber = "M1", lastName = "Martin", firstName = "Jean" });

            Assert.False(string.IsNullOrEmpty(manager.bulletinsHelper.EnvoiBulletins(bulletin)));
            // COMPAGNON.json is written into the payslip folder and lists each document's file
            // name.
            Assert.Contains("\"fileName\":\"M1.pdf\"", File.ReadAllText(Path.Combine(folder, "COMPAGNON.json")));
            // Nothing is left behind in the parent folder after sending.
            Assert.Empty(Directory.GetFiles(parent));

            // M2.pdf does not exist on disk, so the second send fails with 400 and names the
            // missing file.
            bulletin.AddDocument("12345678900012", new BulletinsDocument { fileName = "M2.pdf" });
            Assert.Null(manager.bulletinsHelper.EnvoiBulletins(bulletin));
            Assert.Equal(400, manager.bulletinsHelper.LastHttpErrorCode);
            Assert.Contains("M2.pdf", manager.bulletinsHelper.LastErrorMessage);
            Directory.Delete(parent, true);
        }

        [Fact]
        public void Activation_IsRefusedUnlessRegisteredWithItsKey()
        {
            // The subscription is registered, but the activation is made with a key that does not
            // match it.
            var (response, manager) = Activate(Register(), "wrong-key");
            Assert.Null(response);
            Assert.Equal(401, manager.activateHelper.LastHttpErrorCode);
            Assert.Equal(401, manager.LastHttpErrorCode);
        }

        [Fact]
        public void WrongApiKey_ReachesLastErrorMessageAndCode()
        {
            var manager = Activated();
            // The stored key is replaced by a wrong one after a successful activation.
            manager.ApiKey = "wrong";
            Assert.Null(manager.tokenHelper.GetNewToken());
            Assert.Equal(401, manager.tokenHelper.LastHttpErrorCode);
            Assert.Contains("401", manager.tokenHelper.LastErrorMessage);
            Assert.Equal(401, manager.LastHttpErrorCode);
            Assert.Contains("401", manager.LastErrorMessage);
        }

        [Fact]
        public void Exe_RegistersAndUnregistersWithVerboseMessages()
        {
            // Mono's file-based registry, in a folder of the test's own.
            string registry = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            // The file Mono writes for the class's localserver32 key under the redirected
            // registry; it exists only while the class is registered.
            string key = Path.Combine(registry, "ClassesRoot", "clsid", "{cb488e23-b08f-4ac4-8d68-c8cd6f3d405e}", "localserver32", "values.xml");
            // With /verbose the executable prints exactly these two lines on each action.
            Assert.Equal("Enregistrement COM...\nEnregistrement terminé.\n", RunExe("/register /verbose", registry));
            Assert.True(File.Exists(key));
            Assert.Equal("Suppression des clés COM...\nDésenregistrement terminé.\n", RunExe("/unregister /verbose", registry));
            Assert.False(File.Exists(key));
            Directory.Delete(registry, true);
        }

        private static string RunExe(string args, string registry)
        {
            // Runs the built executable from the test output folder through mono; the path is
            // quoted in case it holds spaces.
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PmePaieLpdHelper.exe")}\" {args}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            // LANG selects UTF-8 output, matching StandardOutputEncoding, so the accented messages
            // compare equal.
            start.EnvironmentVariables["LANG"] = "C.UTF-8";
            // MONO_REGISTRY_PATH sends all registry writes to the test's folder.
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
            using (var process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a full pipe buffer cannot
                // block the child process.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
