/*
 * Maps an identity environment value, fixed at construction, to the host name of its identity
 * service, which is worked out again each time Url is read.
 */
using Sage.CloudID.Helper.ComModels;

namespace Sage.CloudID.Helper.Core
{
    public class EnvironmentConfigs
    {
        public EnSageCloudIDEnvironment environment { get; }

        private string GetRootUrl()
        {
            // Dev, Qa and Stage all resolve to one shared non-production host; Prod and any value
            // outside the enum resolve to the production host.
            switch (environment)
            {
                case EnSageCloudIDEnvironment.Dev:
                    return "id-shadow.sage.com";
                case EnSageCloudIDEnvironment.Qa:
                    return "id-shadow.sage.com";
                case EnSageCloudIDEnvironment.Stage:
                    return "id-shadow.sage.com";
                case EnSageCloudIDEnvironment.Prod:
                    return "id.sage.com";
                default:
                    return "id.sage.com";
            }
        }

        public EnvironmentConfigs(EnSageCloudIDEnvironment env)
        {
            environment = env;
        }

        public string Url => GetRootUrl();

    }
}
