/*
 * Maps a chosen environment to the base addresses of the remote services: a shared data-services
 * root from which the tauxat and bpij API paths are built, and a separate EDI portal service
 * address.
 */
using PmePaieEdiHelper.ComModels;

namespace PmePaieEdiHelper.Core {
    public class EnvironnementConfigs {
        private readonly EnEnvironement _environement;

        private string GetRootUrl () {
            // Any value other than Dev, PreProd or Qa falls through to the last address.
            return _environement switch {
                EnEnvironement.Dev => "http://127.0.0.1:3000/",
                EnEnvironement.PreProd => "https://dataservices-staging.editeur.example/",
                EnEnvironement.Qa => "https://dataservices-qa.editeur.example/",
                _ => "https://dataservices.editeur.example/",
            };
        }

        public string UrlTauxAt () {
            // Every root ends with a slash, so the path is appended without one; the Dev root, for
            // example, simply gains api/tauxat/v1/.
            return $"{GetRootUrl()}api/tauxat/v1/";
        }

        public string UrlBpij () {
            return $"{GetRootUrl()}api/bpij/v1/";
        }

        public EnvironnementConfigs (EnEnvironement env) {
            _environement = env;
        }

        public string UrlEdiPortalService () {
            return _environement switch {
                EnEnvironement.Dev => "http://127.0.0.1:3000/",
                EnEnvironement.PreProd => "https://edi-preprod.editeur.example/ediportalservice.asmx",
                EnEnvironement.Qa => "https://edi-preprod.editeur.example/ediportalservice.asmx/",
                _ => "https://edi.editeur.example/ediportalservice.asmx",
            };
        }
    }
}
