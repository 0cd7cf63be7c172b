namespace Sage.EdiPostFront
{
    using Sage.CloudID.Helper.ComModels;
    using Sage.EdiPostFront.Configs.Model;
    using Sage.EdiPostFront.Settings.Model;
    using System;
    using System.Net;

    /// <summary>
    /// What the helpers share: the selected environment, the sign-in helper and the outcome of the
    /// last call.
    /// </summary>
    public class EdiPostFrontManager
    {
        public EdiPostFrontManager(ISageCloudIDHelper oAuthHelper, EdiEnvironment environment)
        {
            OAuthHelper = oAuthHelper;
            Environment = new EnvironmentConfigs(environment);
        }

        public ISageCloudIDHelper OAuthHelper { get; }

        public EnvironmentConfigs Environment { get; }

        /// <summary>
        /// True while the caller has already signed in: the helpers then skip Connect.
        /// </summary>
        public bool OnLine { get; set; }

        // The default proxy that RuntimeInitializer sets up.
        public IWebProxy Proxy => WebRequest.DefaultWebProxy;

        /// <summary>
        /// Customer code used when a declaration's emitter has none.
        /// </summary>
        public string CustomerCode { get; set; }

        public Exception LastException { get; set; }

        public string LastErrorMessage { get; set; }
    }
}
