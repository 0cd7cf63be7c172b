/*
 * COM contract extending IApiHelper with two calls. RequestCrm takes a Siret and returns an
 * ITauxAtRequestResponse carrying a ticketId, and GetCrm takes a CrmId string and returns an
 * ITauxAtResultResponse.
 */
using PmePaieApiClient.Helper.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper
{
    [ComVisible(true)]
    [Guid("0B2E092B-644D-442F-B9C2-C819974953CD")]
    public interface ITauxATHelper : IApiHelper
    {
        ITauxAtRequestResponse RequestCrm(String Siret);
        ITauxAtResultResponse GetCrm(String CrmId);

        String LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
