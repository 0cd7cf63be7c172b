namespace Sage.CloudID.OAuthClient
{
    /// <summary>
    /// ForceUserInteraction asks the service for its sign-in page even when its session is open;
    /// SupressUserInteraction fails when no stored token serves.
    /// </summary>
    public class OAuthOptions
    {
        public bool ForceUserInteraction { get; set; }
        public bool SupressUserInteraction { get; set; }
        public string StoragePartition { get; set; }
        public string UILocales { get; set; }
        public string DeviceName { get; set; }
    }
}
