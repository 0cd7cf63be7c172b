using System;
using System.Security;

namespace ConnectImport.Tools
{
    /// <summary>
    /// The hosted platform hands its signed-in account to the program in the environment variables
    /// SPC_LOGIN and SPC_PASSWORD. Without a login, the program runs offline.
    /// </summary>
    public static class SpcHelper
    {
        public static bool IsOnline()
        {
            return !string.IsNullOrEmpty(GetUserName());
        }

        public static string GetUserName()
        {
            return Environment.GetEnvironmentVariable("SPC_LOGIN");
        }

        public static SecureString GetUserPassword()
        {
            SecureString password = new SecureString();
            foreach (char c in Environment.GetEnvironmentVariable("SPC_PASSWORD") ?? "")
                password.AppendChar(c);
            return password;
        }
    }
}
