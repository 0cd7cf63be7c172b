namespace Sage.EdiPostFront
{
    /// <summary>
    /// What the user chose in the account window; Nothing when it was closed any other way.
    /// </summary>
    public enum OpenAccountLoginStaticResult
    {
        Nothing,
        Register,
        Connect
    }

    /// <summary>
    /// CloudId service that signs the user in: Shadow is the test one.
    /// </summary>
    public enum CloudEnvironment
    {
        Shadow,
        Production
    }

    public enum AzEnvironment
    {
        Qa
    }

    /// <summary>
    /// How the user's identity is obtained. Platform gives it without showing the sign-in window.
    /// </summary>
    public enum IdentityMode
    {
        CloudId,
        Platform
    }

    public static class EnumExtenstions
    {
        public static bool IsPlatform(this IdentityMode mode)
        {
            return mode == IdentityMode.Platform;
        }
    }
}
