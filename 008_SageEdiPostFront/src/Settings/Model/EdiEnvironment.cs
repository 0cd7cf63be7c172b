namespace Sage.EdiPostFront.Settings.Model
{
    // Represents all the properties of an ediFront environment including:
    // Edi webSite and portal Urls
    // cloudId configuration
    // Microsoft Azure Ressources configuration
    // These should be set to correctly support a variaty of edifront environments.
    public class EdiEnvironment
    {
        public string Name { get; set; }
        // Edifront urls
        // Specifies the Edi Declarative site url
        public string EdiDeclaratifPortal { get; set; }
        // Specifies the Edi Tracking site url
        public string EdiSuiviPortal { get; set; }
        // CloudId configurations
        public CloudEnvironment CloudIdEnvironment { get; set; } = CloudEnvironment.Shadow;
        public string EdiAuthenticationApiKey { get; set; }
        public string EdiAuthenticationApi { get; set; }

        // Microsoft Azure Ressources configuration
        public AzEnvironment AzEnvironment { get; set; } = AzEnvironment.Qa;

        /// <summary>
        /// Displays the Name, for example in list controls.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
