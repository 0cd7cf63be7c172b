/*
 * Runs one Lpd job, named on the command line, against the local environment and prints its result
 * and error details. Job builds one manager, sets the api key and whatever else the job needs, and
 * calls one helper. Print shows that helper's own last error, and after the switch the manager's
 * last error is printed too. The salaries and bulletins jobs read their data from ';'-separated
 * files through Rows and group each row under the siret in its first column. The exit code is 1
 * for an unknown job, 2 when the helper returned null, and 0 otherwise.
 */
using PmePaieApiClient.COMModels;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels;
using PmePaieLpdHelper.Models.Activate;
using PmePaieLpdHelper.Models.Bulletin.Com;
using PmePaieLpdHelper.Models.Salarie;
using PmePaieLpdHelper.Models.Salarie.Com;
using System;
using System.IO;
using System.Linq;

namespace ComClient
{
    /// <summary>
    /// Lpd jobs, one a command:
    ///   activate SUBSCRIPTION_ID ACTIVATION_KEY
    ///   token APIKEY TOKEN
    ///   salaries APIKEY TOKEN DIRECTORY.csv   (siret;identifier;title;firstName;lastName;address1;zipcode;city;country;email;phone;active;sendingMode)
    ///   controle APIKEY TOKEN REQUEST_ID
    ///   bulletins APIKEY TOKEN FOLDER NAMEGROUP PERIOD DOCUMENTS.csv   (siret;fileName;typeDocument;refNumber;lastName;firstName)
    /// </summary>
    static class LpdClient
    {
        // Kept referenced for the whole run: its finalizer ends the process.
        static readonly Lpd lpd = new Lpd();

        /// <summary>
        /// Called by reflection from Program; the job name is lower-cased here, so the cases below
        /// match it case-insensitively.
        /// </summary>
        public static int Run(string job, string[] values)
        {
            int code = Job(job.ToLowerInvariant(), values);
            // Under Mono, Environment.Exit called by the finalizer at shutdown holds the exit about 40 s.
            GC.SuppressFinalize(lpd);
            return code;
        }

        static int Job(string job, string[] values)
        {
            // For activate, values[1] is the activation key, so an empty token is passed; every
            // other job passes values[1] as its token.
            ILdpHelperManager manager = lpd.CreateManager(EnEnvironement.Local, job == "activate" ? "" : values[1]);
            string result = null;
            switch (job)
            {
                case "activate":
                    manager.subscription_id = values[0];
                    var activation = manager.activateHelper.Activation(new Activate { activationKey = values[1] });
                    // A null activation leaves result null, which makes the exit code 2.
                    result = activation == null ? null : $"apiKey={activation.apiKey} token={activation.token}";
                    Print(result, manager.activateHelper.LastErrorMessage, manager.activateHelper.LastHttpErrorCode);
                    break;
                case "token":
                    manager.ApiKey = values[0];
                    result = manager.tokenHelper.GetNewToken();
                    Print(result, manager.tokenHelper.LastErrorMessage, manager.tokenHelper.LastHttpErrorCode);
                    break;
                case "salaries":
                    manager.ApiKey = values[0];
                    var societe = new SalarieSociete();
                    foreach (var f in Rows(values[2]))
                        societe.AddItem(f[0], new SalarieItem { identifier = f[1], title = f[2], firstName = f[3], lastName = f[4], address1 = f[5], zipcode = f[6], city = f[7], country = f[8], email = f[9], phone = f[10], active = f[11] == "1", sendingMode = f[12] });
                    result = manager.salarieHelper.SynchroniseSalarie(societe);
                    // The prefix is added even when result is null, so the printed line may end
                    // after "request_id="; the exit code still uses the raw result.
                    Print("request_id=" + result, manager.salarieHelper.LastErrorMessage, manager.salarieHelper.LastHttpErrorCode);
                    break;
                case "controle":
                    manager.ApiKey = values[0];
                    manager.request_id = values[2];
                    var controle = manager.controleSalarieHelper.MakeControleSalarie();
                    // A null controle makes the bound 0, so no company is printed and result
                    // becomes null below.
                    for (int c = 0; c < (controle?.GetNbCompanies() ?? 0); c++)
                    {
                        Console.WriteLine($"siret {controle.GetSiretCompanie(c)}: success={controle.GetSuccessCompanie(c)} error={controle.GetErrorCompanie(c)}");
                        for (int e = 0; e < controle.GetNbEmployees(c); e++)
                            for (int a = 0; a < controle.GetNbAnomalies(c, e); a++)
                                Console.WriteLine($"  {controle.GetMatriculeSalarieEnAnomalie(c, e)}: {controle.GetAnomalieSalarieEnAnomalie(c, e, a)}");
                    }
                    result = controle?.statut;
                    Print("statut=" + result, manager.controleSalarieHelper.LastErrorMessage, manager.controleSalarieHelper.LastHttpErrorCode);
                    break;
                case "bulletins":
                    manager.ApiKey = values[0];
                    manager.Chemin_bulletins = values[2];
                    var bulletin = new Bulletin { nameGroup = values[3], period = values[4] };
                    foreach (var f in Rows(values[5]))
                        bulletin.AddDocument(f[0], new BulletinsDocument { fileName = f[1], typeDocument = f[2], refNumber = f[3], lastName = f[4], firstName = f[5] });
                    // Rows grouped by siret through AddDocument, like the salaries job, and sent
                    // as one bulletin for the NAMEGROUP and PERIOD arguments.
                    result = manager.bulletinsHelper.EnvoiBulletins(bulletin);
                    Print("request_id=" + result, manager.bulletinsHelper.LastErrorMessage, manager.bulletinsHelper.LastHttpErrorCode);
                    break;
                default:
                    Console.WriteLine("jobs: activate, token, salaries, controle, bulletins (see README)");
                    return 1;
            }
            Console.WriteLine($"manager LastErrorMessage: {manager.LastErrorMessage}");
            Console.WriteLine($"manager LastHttpErrorCode: {manager.LastHttpErrorCode}");
            // 2 marks a job that ran but got no result, set apart from the 1 returned for an
            // unknown job.
            return result == null ? 2 : 0;
        }

        /// <summary>
        /// Rows of a ';'-separated file, header line skipped.
        /// </summary>
        static string[][] Rows(string path) => File.ReadAllLines(path).Skip(1).Where(l => l.Trim() != "").Select(l => l.Split(';')).ToArray();

        static void Print(string result, string lastErrorMessage, int lastHttpErrorCode)
        {
            // Prints the result text as given, including an empty value when the result is null.
            Console.WriteLine($"result: {result}");
            Console.WriteLine($"helper LastErrorMessage: {lastErrorMessage}");
            Console.WriteLine($"helper LastHttpErrorCode: {lastHttpErrorCode}");
        }
    }
}
