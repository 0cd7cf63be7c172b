/*
 * Central COM interface that extends IApiHelperManager with shared session strings (ApiKey, token,
 * subscription_id, request_id, CustomerId, Key, Chemin_bulletins), a settable IAPIClient and five
 * get-only helper properties: salarie, activate, bulletins, controleSalarie and token.
 * Environement has no setter, so it cannot be switched through this interface. LastErrorMessage
 * and LastHttpErrorCode appear here at manager level as well as on each of the five helper
 * interfaces.
 */
using PmePaieApiClient.COMModels;
using PmePaieApiClient.Manager.COMModels;
using System.Runtime.InteropServices;
using PmePaieApiClient.Client.COMModels;
using PmePaieLpdHelper.ComModels.Activate;
using PmePaieLpdHelper.ComModels.Bulletins;
using PmePaieLpdHelper.ComModels.ControleSalarie;
using PmePaieLpdHelper.ComModels.Salarie;
using PmePaieLpdHelper.ComModels.Token;

namespace PmePaieLpdHelper.ComModels
{
    [ComVisible(true)]
    [Guid("3C5551B2-5C76-4E0D-8A1F-B742DC57FF9E")]
    public interface ILdpHelperManager: IApiHelperManager
    {
        EnEnvironement Environement { get; }
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
        bool LogEnable { get; set; }
        string ApiKey { get; set; }
        string subscription_id { get; set; }
        string Chemin_bulletins { get; set; }
        string request_id { get; set; }
        string token { get; set; }
        IAPIClient ApiClient { get; set;}
        
        ISalarieHelper salarieHelper { get; }
        IActivateHelper activateHelper { get; }
        IBulletinsHelper bulletinsHelper { get; }
        IControleSalarieHelper controleSalarieHelper { get; }
        ITokenHelper tokenHelper { get; }
        string CustomerId { get; set; }
        string Key { get; set; }
        void FlushLog();
    }
}
