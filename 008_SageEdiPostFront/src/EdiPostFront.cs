namespace Sage.EdiPostFront
{
    using Sage.CloudID.Helper;
    using Sage.CloudID.Helper.ComModels;
    using Sage.EdiPostFront.Settings;
    using Sage.EdiPostFront.Settings.Model;

    /// <summary>
    /// Start of Edi-PostFront for the host program: signs in through the environment of
    /// EdiPostFront.ExtraSettings.json (its default one), and hands on the PostAzureHelper and the
    /// account window.
    /// </summary>
    public class EdiPostFront
    {
        /// <summary>
        /// Kept for the whole process. Loaded in the host there is no COM client to count, so its
        /// finalizer, which ends the process, is turned off.
        /// </summary>
        private static SageCloudIdManager _cloudIdManager;

        static EdiPostFront()
        {
            RuntimeInitializer.EnsureInitialized();
        }

        public EdiPostFront(string clientId, string scope, string audience)
        {
            var environment = SettingsHelper.ExtraSettings?.EdiEnvironments?.GetDefaultEdiEnvironment() ?? new EdiEnvironment();
            var cloudIdEnvironment = environment.CloudIdEnvironment == CloudEnvironment.Shadow ? EnSageCloudIDEnvironment.Qa : EnSageCloudIDEnvironment.Prod;
            if (_cloudIdManager == null)
            {
                _cloudIdManager = new SageCloudIdManager();
                System.GC.SuppressFinalize(_cloudIdManager);
            }
            Manager = new EdiPostFrontManager(_cloudIdManager.GetCloudIdHelper(cloudIdEnvironment, clientId, scope, audience), environment);
            PostAzureHelper = new PostAzureHelper(Manager);
        }

        public EdiPostFrontManager Manager { get; }

        public PostAzureHelper PostAzureHelper { get; }

        /// <summary>
        /// Shows the account page of the EDI front until the user registers, connects or closes it.
        /// </summary>
        public OpenAccountLoginStaticResult OpenAccountLogin()
        {
            var window = new WebBrowserWindow(Manager.Environment.UrlEdiFront, null);
            window.ShowDialog();
            return window.Result;
        }
    }
}
