using PmePaieApiClient.COMModels;

namespace Sage.HR.Core
{
    public class EnvironmentConfigs
    {
        private readonly EnEnvironement _environement;

        /// <summary>
        /// Base address of one HR service; every call path starts at its root. Dev is this machine
        /// for all of them, and any unlisted environment falls to production.
        /// </summary>
        private string GetRootUrl(string service)
        {
            return _environement switch
            {
                EnEnvironement.Dev => "http://127.0.0.1:3000/",
                EnEnvironement.PreProd => $"https://{service}-staging.hr.editeur.example/",
                EnEnvironement.Qa => $"https://{service}-qa.hr.editeur.example/",
                EnEnvironement.Sandbox => $"https://{service}-sandbox.hr.editeur.example/",
                _ => $"https://{service}.hr.editeur.example/",
            };
        }

        public string UrlErm()
        {
            return GetRootUrl("erm");
        }

        public string UrlOrgService()
        {
            return GetRootUrl("organisation");
        }

        public string UrlDocument()
        {
            return GetRootUrl("documents");
        }

        public string UrlConnectedBridge()
        {
            return GetRootUrl("bridge");
        }

        public EnvironmentConfigs(EnEnvironement env)
        {
            _environement = env;
        }
    }
}
