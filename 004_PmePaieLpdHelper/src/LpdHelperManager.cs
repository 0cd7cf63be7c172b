/*
 * Holds the settings of one API session and builds the service helpers that call the remote API.
 * The constructor hands the environment to the base class, derives the root address from it and
 * gives the shared API client an external bearer token. It then registers five helpers with
 * ApiClientManager, passing each one this manager, the same one-hour span and a retry policy set.
 * Settings such as customer id, key, logging flag and token are exposed both as public members and
 * through explicit ILdpHelperManager members that read and write the same storage.
 */
using PmePaieApiClient.COMModels;
using PmePaieApiClient.ApiClient;
using PmePaieLpdHelper.ComModels;
using PmePaieLpdHelper.ComModels.Activate;
using PmePaieLpdHelper.ComModels.ControleSalarie;
using PmePaieLpdHelper.ComModels.Bulletins;

using PmePaieLpdHelper.ComModels.Salarie;
using System;
using PmePaieLpdHelper.Core.Activate;
using PmePaieLpdHelper.Core;
using PmePaieApiClient.Manager.COMModels;
using PmePaieLpdHelper.ComModels.Token;
using PmePaieApiClient.Client.COMModels;
using PmePaieLpdHelper.Core.Salarie;
using PmePaieLpdHelper.Core.Bulletins;
using Polly;
using PmePaieLpdHelper.Core.ControleSalarie;
using PmePaieLpdHelper.Core.Token;


namespace PmePaieLpdHelper
{
    public class LpdHelperManager : ApiHelperManager, ILdpHelperManager, IApiHelperManager
   {
        /// <summary>
        /// Both interfaces' Environement members return the environment held by the base class.
        /// </summary>
        EnEnvironement ILdpHelperManager.Environement => base.Environment;
        EnEnvironement IApiHelperManager.Environement => base.Environment;

        /// <summary>
        /// identifiant du client.
        /// </summary>
        public new string CustomerId
        {
            get => customerId;
            // The GUID of ILdpHelperManager is appended to the value handed to the log key only;
            // reading returns the value that was set.
            set => base.CustomerId = (customerId = value) + typeof(ILdpHelperManager).GUID.ToString();
        }
        private string customerId = "";

        /// <summary>
        /// Clé délivrée par POST Activate pour utiliser de l'API
        /// </summary>
        public new string Key
        {
            get => base.Key;
            set => base.Key = value;
        }

        /// <summary>
        /// d'ou la tracabilité du client est active.
        /// </summary>
        public  bool LogEnable
        {

            get => _LogEnable;
            // Keeps a local copy for the getter and forwards the value to the base class's
            // EnableLog, so both stay equal when set through this property.
            set
            {
                _LogEnable = value;
                base.EnableLog = value;
            }
        }

        private bool _LogEnable = false;

        /// <summary>
        /// Plain fields backing the explicit ILdpHelperManager properties further down; writing
        /// either the field or the interface member changes the same value.
        /// </summary>
        public string ApiKey;
        public string subscription_id;
        public string Chemin_bulletins;
        public string request_id;
        public EnvironnementConfigs environmentConfigs;

        #region services.
        public ISalarieHelper salarieHelper { get; }
        public IActivateHelper activateHelper { get; }
        public IBulletinsHelper bulletinsHelper { get; }
        public IControleSalarieHelper controleSalarieHelper { get; }
        public ITokenHelper tokenHelper { get; }
        #endregion services.

        public LpdHelperManager(EnEnvironement environement, string token) : base(environement)
        {

            // Reads the environment through the base class after base(environement) has run.
            environmentConfigs =
                new EnvironnementConfigs(base.Environment);
            // The token goes into an AuthorizationExternalBearerToken; the explicit token property
            // below relies on that type being the client's authentication.
            base.ApiClient = new ApiClient(new AuthorizationExternalBearerToken(token));


            salarieHelper = ApiClientManager.AddService<ISalarieHelper, SalarieHelper>(
            "SalarieHelper",
            new Uri(environmentConfigs.UrlSalarie()),
                this,
                TimeSpan.FromHours(1),LpdPolicies.GetRetryPolicies()
          );


            activateHelper = ApiClientManager.AddService<IActivateHelper, ActivateHelper>(
            "ActivateHelper",
            new Uri(environmentConfigs.UrlActivate()),
                this,
                TimeSpan.FromHours(1), LpdPolicies.GetRetryPolicies()
          );

            bulletinsHelper = ApiClientManager.AddService<IBulletinsHelper, BulletinsHelper>(
            "BulletinsHelper",
            new Uri(environmentConfigs.UrlBulletins()),
                this,
                TimeSpan.FromHours(1), LpdPolicies.GetRetryPolicies()
          );

            // This helper alone uses ControleSalariePolicies' POST retry set; the other four use
            // LpdPolicies.GetRetryPolicies.
            controleSalarieHelper = ApiClientManager.AddService<IControleSalarieHelper, ControleSalarieHelper>(
            "ControleSalarieHelper",
            new Uri(environmentConfigs.UrlControleSalarie()),
                this,
                TimeSpan.FromHours(1), ControleSalariePolicies.GetPostRetryPolicies()
            );


            tokenHelper = ApiClientManager.AddService<ITokenHelper, TokenHelper>(
            "TokenHelper",
            new Uri(environmentConfigs.urlToken()),
                this,
                TimeSpan.FromHours(1), LpdPolicies.GetRetryPolicies()
            );



        }


        string ILdpHelperManager.ApiKey { get => ApiKey; set => ApiKey =value ; }

        IAPIClient ILdpHelperManager.ApiClient { get => base.ApiClient; set => base.ApiClient = value; }
        string ILdpHelperManager.subscription_id { get => subscription_id; set => subscription_id = value; }
        string ILdpHelperManager.Chemin_bulletins { get => Chemin_bulletins; set => Chemin_bulletins = value; }
        string ILdpHelperManager.request_id { get => request_id; set => request_id = value; }
        /// <summary>
        /// Reads and writes the token inside the client's authentication object; if ApiClient is
        /// replaced through the setter above with another authentication type, the cast throws
        /// InvalidCastException.
        /// </summary>
        string ILdpHelperManager.token { get { return  ((AuthorizationExternalBearerToken)base.ApiClient.Authentification).Token; } set { ((AuthorizationExternalBearerToken)base.ApiClient.Authentification).Token = value; } }
    }
}
