namespace PmePaieEdiHelper
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using PmePaieEdiHelper.ComModels;
    using PmePaieEdiHelper.ComModels.EdiHelper;
    using PmePaieEdiHelper.ComModels.EdiPortalServicesHelperManager;
    using System.Runtime.InteropServices;
    using PmePaieEdiHelper.ComModels.EdiHelper.Bpij;
    using PmePaieEdiHelper.ComModels.EdiHelper.TauxAT;
    using PmePaieApiClient.Manager;
    using PmePaieApiClient.Client.COMModels;
    using PmePaieApiClient.Manager.COMModels;
    using PmePaieApiClient.Client;
    using PmePaieEdiHelper.ComModels.EdiPortalServicesHelper;

    /// <summary>
    /// Point d'entrée du helper pour la gestion des portails
    /// </summary>
    [ComVisible(true)]
    [Guid("600C4614-02B6-47DA-8004-47C6F7CB0923")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IEdiHelper
    {
        /// <summary>
        /// Permet de créer un manager qui gère les helpers disponibles pour le portail
        /// depuis une IHM (html js) 
        /// </summary>
        PmePaieEdiHelper.ComModels.EdiHelper.IEdiHelperManager CreateManager(PmePaieEdiHelper.ComModels.EnEnvironement environement, string token);
        /// <summary>
        /// Permet de créer un manager de helpers dédié aux services portail
        /// depuis une IHM (html js) 
        /// </summary>
        PmePaieEdiHelper.ComModels.EdiPortalServicesHelperManager.IEdiPortalServicesHelperManager CreatePortalServicesManager(PmePaieEdiHelper.ComModels.EnEnvironement environement, string accessToken, string notificationEmail);
    }
}
