namespace PmePaieEdiHelper
{
    /// <summary>
    /// 003's EnEnvironement and the API client's list the same members in the same order.
    /// </summary>
    static class EnEnvironementExtensions
    {
        public static PmePaieApiClient.COMModels.EnEnvironement ToPmePaieApiClientEnvironment(this ComModels.EnEnvironement environement)
        {
            return (PmePaieApiClient.COMModels.EnEnvironement)environement;
        }

        public static ComModels.EnEnvironement FromPmePaieApiClientEnvironment(this PmePaieApiClient.COMModels.EnEnvironement environement)
        {
            return (ComModels.EnEnvironement)environement;
        }
    }
}
