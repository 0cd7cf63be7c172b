/*
 * COM manager contract extending IApiHelperManager in which every member is read-only. It exposes
 * the Environement enum, the AccessToken and NotificationEmail strings, and the last error text
 * and HTTP code.
 */
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels;
using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiPortalServicesHelperManager
{
    /// <summary>
    /// Le manager permettant l'acces aux differents helpers
    /// </summary>
    [ComVisible(true)]
    [Guid("8854E674-003B-414F-AD32-C16D4886AECF")]
    public interface IEdiPortalServicesHelperManager : IApiHelperManager
    {
        EnEnvironement Environement { get; }
        string AccessToken { get; }
        string NotificationEmail { get; }
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }

        /// <summary>
        /// This is the helper through which declaration statuses are requested.
        /// </summary>
        IEdiPortalServicesHelper EdiPortalServicesHelper { get; }
    }
}
