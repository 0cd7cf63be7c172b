/*
 * Text constants for request headers and dates: three authorization-scheme prefixes, each ending
 * in a space so a token can follow directly, and two date format strings.
 */
namespace Sage.EdiPostFront
{
    internal static class SecurityConstants
    {
        public static string BearerPrefix { get { return "Bearer "; } }
        public static string PlatformPrefix { get { return "Platform "; } }
        public static string BasicPrefix { get { return "Basic "; } }

        public static string DateFormatForTokenGeneration { get { return "dd/MM/yyyy HH:mm:ss"; } }
        public static string DateFormatForTokenGenerationHash { get { return "yyyy-dd/mm MM-ss/hh"; } }
    }
}
