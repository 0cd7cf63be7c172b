/*
 * COM-visible manager that builds an API client from a bearer token and passes itself to the bpij
 * and tauxat helpers, which it exposes as properties. It maps two manager interfaces and two
 * environment enums onto the same base state, and shadows customer id, key and logging so that
 * writes reach the base class.
 */
using System.Runtime.InteropServices;
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Manager.COMModels;
using PmePaieEdiHelper.ComModels;
using PmePaieEdiHelper.ComModels.EdiHelper;
using PmePaieEdiHelper.Core.EdiHelper.Bpij;
using PmePaieEdiHelper.Core.EdiHelper.TauxAT;

namespace PmePaieEdiHelper
{
    [Guid("6030E4AE-8911-4E66-B2C2-164CEECDF2DD"), ComVisible(true)]
    [ProgId("PmePaieEdiHelper.EdiHelperManager")]
    public class EdiHelperManager : ApiHelperManager, IEdiHelperManager, IApiHelperManager
    {
        public ITauxATHelper TauxATHelper { get; }
        public IBpijHelper BpijHelper { get; }

        IAPIClient IEdiHelperManager.ApiClient { get => base.ApiClient; set => base.ApiClient = value; }

        /// <summary>
        /// Each interface sees the environment in its own enum type; both read the single value
        /// held by the base class.
        /// </summary>
        EnEnvironement IEdiHelperManager.Environement => base.Environment.FromPmePaieApiClientEnvironment();

        PmePaieApiClient.COMModels.EnEnvironement IApiHelperManager.Environement => base.Environment;

        new public string CustomerId
        {
            get => customerId;
            // The interface Guid is appended to the value handed to the log key only; reading
            // returns the value that was set.
            set => base.CustomerId = (customerId = value) + typeof(IEdiHelperManager).GUID.ToString();
        }
        private string customerId = "";

        new public string Key
        {
            get => base.Key;
            set => base.Key = value;
        }

        private bool _logEnable;
        public new bool LogEnable
        {
            get => _logEnable;
            // Keeps its own copy for the getter and forwards the value to the base logging switch.
            set
            {
                _logEnable = value;
                base.EnableLog = value;
            }
        }

        public EdiHelperManager(EnEnvironement environement, string token) : base(environement.ToPmePaieApiClientEnvironment())
        {
            // The client is assigned before the helpers are created, so it is already set on the
            // manager they receive.
            ApiClient = new ApiClient(new AuthorizationExternalBearerToken(token));
            BpijHelper = new BpijHelper(this);
            TauxATHelper = new TauxATHelper(this);
        }
    }
}
