using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
using System;
using System.Runtime.InteropServices;

namespace PmePaieEdiHelper.ComModels.EdiHelper
{
    /// <summary>
    /// Le manager permettant l'acces aux differents helpers
    /// </summary>
    [ComVisible(true)]
    [Guid("C6E32C56-011D-43C4-AC2D-B98267F70C74")]
    public interface IEdiHelperManager : IApiHelperManager
    {
        /// <summary>
        /// Set once through IEdiHelper.CreateManager; there is no setter, so changing environment
        /// means creating another manager.
        /// </summary>
        EnEnvironement Environement { get; }
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }

        bool LogEnable { get; set; }

        /// <summary>
        /// Réutilisation d'un client pré-existant.
        /// </summary>
        IAPIClient ApiClient { get; set; }

        /// <summary>
        /// Récupération du helper pour les CRM d'accident de travail
        /// </summary>
        ITauxATHelper TauxATHelper { get; }
        /// <summary>
        /// Keep member order on this dual interface; add new members only at the end so COM slots
        /// stay put.
        /// </summary>
        IBpijHelper BpijHelper { get; }

        string CustomerId { get; set; }

        string Key { get; set; }

        void FlushLog();
    }
}
