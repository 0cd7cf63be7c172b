namespace Sage.EdiPostFront.Configs.Model
{
    using Sage.EdiPostFront.Settings.Model;

    /// <summary>
    /// The values of the selected EdiEnvironment that the requests use.
    /// </summary>
    public class EnvironmentConfigs
    {
        public EnvironmentConfigs(EdiEnvironment environment)
        {
            UrlEdiFront = environment.EdiDeclaratifPortal;
        }

        // Root of the EDI front: its api and odata services and its account page.
        public string UrlEdiFront { get; }

        public IdentityConfigs Identity { get; } = new IdentityConfigs();
    }

    public class IdentityConfigs
    {
        public IdentityMode Mode { get; set; }
    }
}
