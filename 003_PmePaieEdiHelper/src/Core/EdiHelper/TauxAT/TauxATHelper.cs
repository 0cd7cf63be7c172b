/*
 * Both calls share the HttpClient built on the UrlTauxAt root and go through Send, so each one
 * clears the last error first and returns null when the call throws.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using PmePaieEdiHelper.Models.EdiHelper.TauxAT;
using System;

namespace PmePaieEdiHelper.Core.EdiHelper.TauxAT
{
    /// <summary>
    /// Accident-rate notices: POST crm?siret= gives a ticket, GET crm/{ticketId} its result.
    /// </summary>
    class TauxATHelper : EdiDataServiceHelper, ITauxATHelper {
        /// <summary>
        /// Explicit interface members that pass on the base class's error state.
        /// </summary>
        string ITauxATHelper.LastErrorMessage => this.LastErrorMessage;

        int ITauxATHelper.LastHttpErrorCode => this.LastHttpErrorCode;

        public ITauxAtRequestResponse RequestCrm(string Siret) {
            var parameters = new ApiParameters();
            // Unlike BpijHelper, there is no null fallback here: a null Siret makes
            // EscapeDataString throw before Send runs, so the exception reaches the caller.
            parameters.AddParameters(ApiParameterType.Url, "siret=" + Uri.EscapeDataString(Siret));
            return Send<TauxAtRequestResponse>(() => _EdiHelperManager.ApiClient.Post(_client, "crm", null, parameters, null));
        }

        public ITauxAtResultResponse GetCrm(string CrmId) {
            var parameters = new ApiParameters();
            // CrmId is escaped and placed as the path segment after crm.
            parameters.AddParameters(ApiParameterType.Path, Uri.EscapeDataString(CrmId));
            return Send<TauxAtResultResponse>(() => _EdiHelperManager.ApiClient.Get(_client, "crm", null, parameters));
        }

        public TauxATHelper(IApiHelperManager apiHelperManager) : base(apiHelperManager, configs => configs.UrlTauxAt()) { }
    }
}
