/*
 * Drives the EDI helper's managers in the Dev environment and checks how the answers are mapped:
 * TauxAT tickets polled from running to done, BPIJ lists per SIRET with an OK or KO status for
 * each, the portal's declaration statuses split into displayed reports and saved assessments, and
 * the last-error fields after refused calls. Two static EdiHelper instances serve every test: edi,
 * with a token, and withoutToken, with empty credentials. Each read of Manager or Portal builds a
 * new manager from edi. The stubs collection keeps these tests from running in parallel with the
 * other classes in it.
 */
using PmePaieApiClient.ApiClient;
using PmePaieEdiHelper;
using PmePaieEdiHelper.ComModels;
using Newtonsoft.Json.Linq;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Backend.Tests.PmePaieEdiHelper
{
    [Collection("stubs")]
    public class EdiHelperTests
    {
        // Kept for the whole run and never finalized: an EdiHelper's finalizer ends the process
        // (ComLifetimeManager), which at unload crashes the test host.
        private static readonly EdiHelper edi = new EdiHelper();
        /// <summary>
        /// Used only for calls made with empty credentials; its finalizer is suppressed like edi's.
        /// </summary>
        private static readonly EdiHelper withoutToken = new EdiHelper();

        /// <summary>
        /// The static constructor runs before any test touches the fields, so neither instance ever
        /// reaches its finalizer.
        /// </summary>
        static EdiHelperTests()
        {
            GC.SuppressFinalize(edi);
            GC.SuppressFinalize(withoutToken);
        }

        /// <summary>
        /// Each read calls CreateManager again, so the set and the get in the CustomerId test go
        /// through separate calls.
        /// </summary>
        private static IEdiHelperManager Manager => edi.CreateManager(EnEnvironement.Dev, "token-test");

        private static IEdiPortalServicesHelper Portal => edi.CreatePortalServicesManager(EnEnvironement.Dev, "access-test", "paie@example.com").EdiPortalServicesHelper;

        /// <summary>
        /// Returns every element of the first bilan's StatusDetail array in the display JSON, that
        /// is, the reports shown to the user.
        /// </summary>
        private static JToken[] Shown(IDeclarationBilan bilan) => JObject.Parse(bilan.BilanToDisplay).SelectTokens("Bilans[0].StatusDetails.StatusDetail[*]").ToArray();

        [Fact]
        public void TauxAT_TicketPolledFromRunningToDone_NoticesMapped()
        {
            var helper = Manager.TauxATHelper;
            // The returned ticket echoes the requested SIRET in its parameters.
            var ticket = helper.RequestCrm("12345678900011");
            Assert.Equal("12345678900011", ticket.Parameters.Siret);

            // The test expects the first poll of a ticket to report Running and the second one
            // Done, with three notices.
            var running = helper.GetCrm(ticket.ticketId);
            Assert.Equal(ResultStatusTauxAT.Running, running.Status);
            var done = helper.GetCrm(ticket.ticketId);
            Assert.Equal(ResultStatusTauxAT.Done, done.Status);
            Assert.Equal(ticket.ticketId, done.ticketId);
            Assert.Equal(3, done.Count);
            Assert.Equal("None Deflate Gzip", string.Join(" ", done.Data.Select(n => n.Compression)));
            Assert.Equal(new[] { "1", "2", "3" }, done.Data.Select(n => n.Fraction));
            // IdEnvoi is the ticket id followed by the fraction, for example "-2" for the second
            // notice.
            Assert.Equal(ticket.ticketId + "-2", done.Data[1].IdEnvoi);
            Assert.Equal("TauxAT_12345678900011_3.txt", done.Data[2].FileName);
            Assert.All(done.Data, notice => Assert.Equal(CrmResultatTauxAT.Disponible, notice.Resultat));
            Assert.All(done.Data, notice => Assert.Equal("RG", notice.Regime));
        }

        [Fact]
        public void Bpij_ListsThePeriodPerSiret_KOForMalformedOrUnknown_DownloadsByToken()
        {
            var helper = Manager.BpijHelper;
            helper.SiretDeclarant = "11111111100011";
            helper.NomDeclarant = "Martin";
            helper.PrenomDeclarant = "Claire";

            // The SIRETs go in as one comma-separated string: the first is valid, "123" is
            // malformed and the last is not known.
            var list = helper.GetListBpij("12345678900011,123,55555555500055", new DateTime(2026, 1, 1), new DateTime(2026, 2, 28));

            Assert.Equal("11111111100011", list.declarant.siret);
            var declares = list.declarant.Declares;
            // One entry per SIRET, in input order, and only the valid, known one is OK.
            Assert.Equal("OK KO KO", string.Join(" ", declares.Select(d => d.status)));
            Assert.Equal(new[] { "siret invalide", "siret inconnu" }, declares.Skip(1).Select(d => d.message));
            // The known SIRET has one publication in each month of the period, on January 5 and
            // February 5.
            Assert.Equal(new[] { new DateTime(2026, 1, 5), new DateTime(2026, 2, 5) }, declares[0].bpijItems.Select(i => i.publication));
            // The file is fetched by the second item's token, and its content names that item's
            // publication date.
            Assert.Contains("Publié le 05/02/2026", helper.DownloadFile(declares[0].bpijItems[1].fileToken));
        }

        [Fact]
        public void Manager_CustomerIdReadsBackAsSetAndSaltsTheLogKey()
        {
            Manager.CustomerId = "CLI-42";
            Assert.Equal("CLI-42", Manager.CustomerId);
            // The shared ApiClientManager.CustomerId is the given value followed by the
            // interface's GUID.
            Assert.Equal("CLI-42" + typeof(IEdiHelperManager).GUID, ApiClientManager.CustomerId);
        }

        [Fact]
        public void RefusedCall_ReachesLastErrorMessageAndLastHttpErrorCode()
        {
            // An empty token makes the service refuse the call.
            var manager = withoutToken.CreateManager(EnEnvironement.Dev, "");

            // A refused call returns null instead of throwing.
            Assert.Null(manager.TauxATHelper.RequestCrm("12345678900011"));

            Assert.Equal(401, manager.TauxATHelper.LastHttpErrorCode);
            Assert.Contains("401", manager.TauxATHelper.LastErrorMessage);
            // The same code also reaches the manager that owns the helper.
            Assert.Equal(401, manager.LastHttpErrorCode);
        }

        [Fact]
        public void Portal_ShowsAnoKoReports_SavesThe117OkAssessment_KeepsTheLatestStamp()
        {
            // "9999" is an unknown id and adds nothing to the result.
            var bilan = Portal.GetDeclarationStatusesInfo(new[] { "1001", "9999" });

            // 20 OK, 121 KO (kept on ANO only) and 117 OK are not shown; the unknown id brings nothing.
            Assert.Equal("11 93", string.Join(" ", Shown(bilan).Select(d => (string)d["CodeBilan"])));
            // The latest modification stamp among the reports is kept.
            Assert.Equal(new DateTime(2026, 2, 12, 16, 45, 0), bilan.LastModificationDateTime);
            // Exactly one assessment, the 117 OK one, is saved, with its SIREN, NIC, calculation
            // date and raw XML.
            var saved = Assert.Single(bilan.BilanToSave);
            Assert.Equal(("123456789", "00011", "2026-02-15"), (saved.Siren, saved.Nic, saved.DateCalcul));
            Assert.Contains("<SIREN>123456789</SIREN>", saved.Bilan);
        }

        [Fact]
        public void Portal_NEOResReportRenderedWithItsLabels()
        {
            var bilan = Portal.GetDeclarationStatusesInfo(new[] { "1002" });

            // BilanBrut holds the report as Base64-encoded UTF-8 HTML, decoded here to look for
            // its labels.
            var html = Encoding.UTF8.GetString(Convert.FromBase64String((string)Shown(bilan)[0]["AssesmentDocument"]["BilanBrut"]));
            Assert.Contains("Déclaration rejetée", html);
            Assert.Contains("<td>Bloquante</td>", html);
            Assert.Contains("<td>NIR invalide</td>", html);
            // The second shown report is the one with code 130.
            Assert.Equal("130", (string)Shown(bilan)[1]["CodeBilan"]);

            // One report alone is an object, not an array, in the JSON form.
            var single = JObject.Parse(Portal.GetDeclarationStatusesInfo(new[] { "1003" }).BilanToDisplay).SelectToken("Bilans[0].StatusDetails.StatusDetail.AssesmentDocument.BilanBrut");
            Assert.Contains("Déclaration acceptée avec anomalies", Encoding.UTF8.GetString(Convert.FromBase64String((string)single)));
        }

        [Fact]
        public void Portal_MissingAccessToken_SoapFaultReachesLastError()
        {
            // An empty access token makes the portal answer with a SOAP fault.
            var helper = withoutToken.CreatePortalServicesManager(EnEnvironement.Dev, "", "paie@example.com").EdiPortalServicesHelper;

            Assert.Null(helper.GetDeclarationStatusesInfo(new[] { "1001" }));

            // The fault arrives as HTTP 500, and its text is kept in LastErrorMessage.
            Assert.Equal(500, helper.LastHttpErrorCode);
            Assert.Contains("Jeton d'accès manquant", helper.LastErrorMessage);
        }
    }
}
