/*
 * COM contract for the Bpij helper, extending IApiHelper. It exposes three settable declarant
 * strings, and GetListBpij, which takes a Sirets string and a start and end date and returns an
 * IBpijResponse.
 */
using PmePaieApiClient.Helper.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper
{
    [ComVisible(true)]
    [Guid("58DD52E9-6DA2-4738-98F2-2AEDF2E16924")]
    public interface IBpijHelper : IApiHelper
    {
        string SiretDeclarant { get; set; }
        string NomDeclarant { get; set; }
        string PrenomDeclarant { get; set; }

        IBpijResponse GetListBpij(string Sirets, DateTime StartDate, DateTime EndDate);
        /// <summary>
        /// Takes a token string and returns a string; the last error text and HTTP code are exposed
        /// read-only below.
        /// </summary>
        String DownloadFile(string FileToken);
        String LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
    }
}
