/*
 * Both calls use the HttpClient built on the UrlBpij root and go through Send, so each one first
 * clears the last error and gives null when the call throws.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;
using PmePaieEdiHelper.Models.EdiHelper.Bpij;
using System;

namespace PmePaieEdiHelper.Core.EdiHelper.Bpij
{
    /// <summary>
    /// Daily-allowance statements: GET list with the declarant, sirets and period in the query,
    /// GET file/{fileToken} for one statement.
    /// </summary>
    class BpijHelper : EdiDataServiceHelper, IBpijHelper {
        /// <summary>
        /// Set these before GetListBpij. A null value is sent as an empty parameter, not left out.
        /// </summary>
        public string SiretDeclarant { get; set; }
        public string NomDeclarant { get; set; }
        public string PrenomDeclarant { get; set; }

        /// <summary>
        /// These explicit interface members expose the base class's last error, which Send resets
        /// at the start of every call.
        /// </summary>
        string IBpijHelper.LastErrorMessage => this.LastErrorMessage;

        int IBpijHelper.LastHttpErrorCode => this.LastHttpErrorCode;

        public IBpijResponse GetListBpij(string Sirets, DateTime StartDate, DateTime EndDate) {
            var parameters = new ApiParameters();
            // Each value is URL-escaped, so a Sirets value of "123 456" goes out as "123%20456".
            // Dates are formatted yyyy-MM-dd, which drops the time of day.
            foreach (var (name, value) in new[] { ("siretDeclarant", SiretDeclarant), ("nomDeclarant", NomDeclarant), ("prenomDeclarant", PrenomDeclarant),
                ("sirets", Sirets), ("dateDebut", StartDate.ToString("yyyy-MM-dd")), ("dateFin", EndDate.ToString("yyyy-MM-dd")) })
                parameters.AddParameters(ApiParameterType.Url, name + "=" + Uri.EscapeDataString(value ?? ""));
            return Send<BpijResponse>(() => _EdiHelperManager.ApiClient.Get(_client, "list", null, parameters));
        }

        public string DownloadFile(string FileToken) {
            var parameters = new ApiParameters();
            // The token is escaped before it becomes the path segment after file, so a token
            // containing / stays a single segment as %2F.
            parameters.AddParameters(ApiParameterType.Path, Uri.EscapeDataString(FileToken));
            // The answer goes through the same conversion as the other results, and null means the
            // call failed.
            return Send<string>(() => _EdiHelperManager.ApiClient.Get(_client, "file", null, parameters));
        }

        public BpijHelper(IApiHelperManager apiHelperManager) : base(apiHelperManager, configs => configs.UrlBpij()) { }
    }
}
