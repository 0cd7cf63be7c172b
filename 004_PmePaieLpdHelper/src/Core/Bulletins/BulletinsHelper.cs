/*
 * Packs payslip files with a JSON manifest into a zip, posts it to the batch endpoint and returns
 * the request id. EnvoiBulletins stamps the batch with the current time and writes COMPAGNON.json
 * into the bulletins folder. It then zips that whole folder into its parent directory, posts the
 * archive through BulletinsBody and deletes the zip in finally. The manifest must be written
 * before the zip is made, or it would be missing from the archive. Any exception is logged and the
 * result is null.
 */
using log4net;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Log;
using PmePaieLpdHelper;
using PmePaieLpdHelper.ComModels.Bulletins;
using PmePaieLpdHelper.Core;
using PmePaieLpdHelper.Core.Bulletins;
using PmePaieLpdHelper.Core.Extensions;
using PmePaieLpdHelper.Models.Bulletins;
using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
namespace PmePaieLpdHelper.Core.Bulletins
{
    class BulletinsHelper : PmePaieApiClient.ApiClient.ApiHelper, IBulletinsHelper {
        private LpdHelperManager _LpdHelperManager => (LpdHelperManager)_apiHelperManager;

        string IBulletinsHelper.LastErrorMessage {
            get {
                return this.LastErrorMessage;
            }
        }

        int IBulletinsHelper.LastHttpErrorCode {
            get {
                return this.LastHttpErrorCode;
            }
        }

        public string EnvoiBulletins(IBulletins bulletins) {

            this.LastErrorMessage = "";
            this.LastHttpErrorCode = 0;
            // One time value feeds both dateDocument and the name suffix, so the two match.
            DateTime date = System.DateTime.Now;

            // Local time in a sortable form with a literal T and no offset.
            bulletins.dateDocument = date.ToString("yyyy-MM-ddTHH:mm:ss");
            // Example: nameGroup "G" with period "P" becomes "G-P-" followed by a 14-digit
            // timestamp, on the 24-hour clock.
            bulletins.nameGroup = bulletins.nameGroup + "-" + bulletins.period+"-"+ date.ToString("yyyyMMddHHmmss");

            // Declared outside the try so finally can see it; it stays null if the zip was never
            // named, and then nothing is deleted.
            string cheminzip = null;
            try {
                //appel gravite
                HttpClient client = _httpClientFactory.CreateClient("BulletinsHelper");
                var apiHeader = new LpdHeader.ApiLpdHeader(_LpdHelperManager.ApiKey);

                //Creation d'un fichier .zip
                string nomFichierzip = "Sage100"+DateTime.Now.ToString("MMddyyyyHHmmss")+".zip";
                // The zip goes in the parent of the folder being zipped, not inside it. Its name
                // comes from a second DateTime.Now call, so it can differ by a second from date.
                // If a file of that name already exists, CreateFromDirectory throws and the
                // general catch returns null.
                cheminzip = _LpdHelperManager.Chemin_bulletins+"\\..\\"+ nomFichierzip;
                //serialisation
                string jsonString = ExtensionBulletins.GetStringFile(bulletins);

                //creation d'un fichier json
                StreamWriter sw = File.CreateText(_LpdHelperManager.Chemin_bulletins+ "\\COMPAGNON.json");
                // Closing the writer flushes the manifest to disk before the folder is zipped.
                sw.Write(jsonString);
                sw.Close();

                // Every file in the folder goes into the archive, the manifest included.
                ZipFile.CreateFromDirectory(_LpdHelperManager.Chemin_bulletins, cheminzip);
                //envoie dans body de l'api+info body
                var result = _LpdHelperManager.ApiClient.Post(client, "interco/lot-bs", apiHeader, null, new BulletinsBody(cheminzip,nomFichierzip));
                //Recupre le résultat de la requête
                return WebServiceHelper.ConvertWebServiceResult<BulletinsResponse>(result).request_id;
            } catch (HttpRequestException e) {
                // Uses the ApiClient's recorded code and message for the failed post.
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e));
                return null;
            } catch (AggregateException e) {
                Logger.Error(new ApiClientException(_LpdHelperManager.ApiClient.LastHttpCode, _LpdHelperManager.ApiClient.LastHttpErrorMessage, e.InnerException));
                return null;
            } catch (Exception e) {
                Logger.Error(e);
                return null;
            } finally {
                // The zip is deleted whether the post succeeded or not.
                if (cheminzip != null)
                    File.Delete(cheminzip);
            };
        }

        public BulletinsHelper(IHttpClientFactory clientFactory, PmePaieApiClient.Manager.COMModels.IApiHelperManager apiHelperManager) : base(clientFactory, apiHelperManager) { }
    }
}
