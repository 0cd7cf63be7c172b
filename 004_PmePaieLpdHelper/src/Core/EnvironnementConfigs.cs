/*
 * Maps the chosen environment to the root address of the remote API; every Url method returns that
 * same root, so all services share one base address per environment.
 */
using PmePaieApiClient.COMModels;
using PmePaieLpdHelper.ComModels;


namespace PmePaieLpdHelper.Core
{
    public class EnvironnementConfigs
    {
        readonly private EnEnvironement _environement;

        /// <summary>
        /// Test gets its own host, Mock and Local share the loopback address, and any other enum
        /// value falls through to the default host.
        /// </summary>
        string GetRootUrl()
        {
            switch (_environement)
            {
               
                case EnEnvironement.Test:                    
                    return "https://api.demo-laplacedigitale.eukles.com/";
                // Mock and Local are this machine.
                case EnEnvironement.Mock:
                case EnEnvironement.Local:
                    return "http://127.0.0.1:3000/";
                default:                 
                    return "https://api.laplacedigitale.docaposte.com/";
            }
        }


        public string UrlSalarie()
        {
            return GetRootUrl();
        }
        public string UrlActivate()
        {
            var rootUrl = GetRootUrl();
            return rootUrl;
        }
        public string UrlBulletins()
        {
            return GetRootUrl();
        }

        public string UrlControleSalarie()
        {
            return GetRootUrl();
        }

        public string urlToken()
        {
            return GetRootUrl();
        }
        /// <summary>
        /// The environment is fixed at construction; the readonly field means one instance always
        /// answers for the same environment.
        /// </summary>
        public EnvironnementConfigs(EnEnvironement env)
        {
           _environement = env;
        }
    }
}
