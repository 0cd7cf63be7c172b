/*
 * Runs one EdiHelper job, named on the command line, and prints what the server returns along with
 * the helper's last error message and HTTP code. Each job creates a manager on the Dev
 * environment, with the token in values[0], and then uses one helper. The tauxat job polls a
 * ticket every half second until it stops running. The bpij job lists the declarations and
 * downloads each of their files. The portal job fetches declaration statuses. Report turns the
 * outcome into the exit code.
 */
using PmePaieEdiHelper;
using PmePaieEdiHelper.ComModels;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using System;
using System.Linq;
using System.Threading;

namespace ComClient
{
    /// <summary>
    /// The EdiHelper jobs: "tauxat TOKEN SIRET", "bpij TOKEN SIRET_DECLARANT NOM PRENOM SIRETS START END" and
    /// "portal ACCESS_TOKEN NOTIFICATION_EMAIL IDDSN...".
    /// </summary>
    static class EdiHelperClient
    {
        // Kept referenced for the whole run: its finalizer would end the process.
        private static readonly EdiHelper edi = new EdiHelper();

        /// <summary>
        /// Called by reflection from Program with the job name and the arguments that follow it.
        /// </summary>
        public static int Run(string job, string[] values)
        {
            // Client and server share this process: at its end, the server's finalizer must not
            // replace the job's exit code with its own Environment.Exit(0).
            GC.SuppressFinalize(edi);
            // Job names are matched case-insensitively; an unknown name prints the job list and
            // returns 1.
            switch (job.ToLowerInvariant())
            {
                case "tauxat":
                {
                    var helper = edi.CreateManager(EnEnvironement.Dev, values[0]).TauxATHelper;
                    // values[1] is the SIRET. A null ticket skips the loop and leaves result null,
                    // so the job reports failure.
                    var ticket = helper.RequestCrm(values[1]);
                    ITauxAtResultResponse result = null;
                    // The assignment inside the condition keeps the last polled response in
                    // result. The loop ends as soon as the status is anything but Running, or when
                    // GetCrm returns null.
                    while (ticket != null && (result = helper.GetCrm(ticket.ticketId))?.Status == ResultStatusTauxAT.Running)
                    {
                        Console.WriteLine($"ticket {ticket.ticketId}: running");
                        Thread.Sleep(500);
                    }
                    // A null result or null Data prints nothing instead of throwing.
                    foreach (var notice in result?.Data ?? new ITauxAtResultTicket[0])
                        Console.WriteLine($"{notice.DatePublication} {notice.Regime} fraction {notice.Fraction} {notice.Resultat} {notice.Compression} {notice.FileName}: {notice.FileContent}");
                    return Report(result != null, helper.LastErrorMessage, helper.LastHttpErrorCode);
                }
                case "bpij":
                {
                    var helper = edi.CreateManager(EnEnvironement.Dev, values[0]).BpijHelper;
                    helper.SiretDeclarant = values[1];
                    helper.NomDeclarant = values[2];
                    helper.PrenomDeclarant = values[3];
                    // values[4] is passed as one string of SIRETs. values[5] and values[6] are
                    // parsed in the current culture's date format, and text that does not parse
                    // throws FormatException.
                    var list = helper.GetListBpij(values[4], DateTime.Parse(values[5]), DateTime.Parse(values[6]));
                    foreach (var declare in list?.declarant.Declares ?? new PmePaieEdiHelper.ComModels.EdiHelper.Bpij.IBpijDeclare[0])
                    {
                        Console.WriteLine($"{declare.siret}: {declare.status} {declare.message}");
                        foreach (var item in declare.bpijItems)
                            Console.WriteLine($"  {item.publication:yyyy-MM-dd} {item.fileToken}\n{helper.DownloadFile(item.fileToken)}");
                    }
                    return Report(list != null, helper.LastErrorMessage, helper.LastHttpErrorCode);
                }
                case "portal":
                {
                    var helper = edi.CreatePortalServicesManager(EnEnvironement.Dev, values[0], values[1]).EdiPortalServicesHelper;
                    // Every argument after the access token and the notification email is passed
                    // on as an IDDSN.
                    var bilan = helper.GetDeclarationStatusesInfo(values.Skip(2).ToArray());
                    if (bilan != null)
                    {
                        Console.WriteLine($"{bilan.BilanToDisplay}\nLastModificationDateTime: {bilan.LastModificationDateTime:s}");
                        foreach (var save in bilan.BilanToSave)
                            Console.WriteLine($"SIREN {save.Siren} NIC {save.Nic} calcul {save.DateCalcul}: {save.Bilan}");
                    }
                    return Report(bilan != null, helper.LastErrorMessage, helper.LastHttpErrorCode);
                }
                default:
                    Console.WriteLine("jobs: tauxat, bpij, portal (see README)");
                    return 1;
            }
        }

        private static int Report(bool done, string lastErrorMessage, int lastHttpErrorCode)
        {
            Console.WriteLine($"LastErrorMessage: {lastErrorMessage}\nLastHttpErrorCode: {lastHttpErrorCode}");
            // The exit code depends only on whether a result object came back; the error message
            // and HTTP code are printed but do not change it.
            return done ? 0 : 1;
        }
    }
}
