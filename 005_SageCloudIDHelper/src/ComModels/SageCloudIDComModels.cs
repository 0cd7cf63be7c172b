/*
 * Declares the COM-visible contract for the sign-in helper: a target environment, an interface to
 * connect, log out and read the token, settings and last error, and a read-only user profile. The
 * fixed Guid attributes give COM clients identities that stay the same across builds.
 */
using System.Runtime.InteropServices;

namespace Sage.CloudID.Helper.ComModels
{
    [ComVisible(true)]
    [Guid("954FD7C4-3C01-4CD0-AE82-52A873D7F5DD")]
    public enum EnSageCloudIDEnvironment
    {
        /// <summary>
        /// Dev is pinned to 0 and the rest follow as 1, 2 and 3, the integers COM clients pass.
        /// </summary>
        Dev = 0,
        Qa,
        Stage,
        Prod
    }

    [ComVisible(true)]
    [Guid("04D4389B-6606-4E22-BD15-80374A31C87D")]
    public interface ISageCloudIDHelper
    {
        bool Connect(bool ShowGui);

        bool Logout();

        string Scope { get; }
        bool RetrieveRefreshToken { get; set; }
        string AccessToken { get; }
        string LastError { get; }
        EnSageCloudIDEnvironment Environment { get; }
        string ClientId { get; }
        string Audience { get; }

        bool EnableLog { get; set; }

        IUserInfos GetUserInfos();
    }

    [ComVisible(true)]
    [Guid("FCAE81C2-96F3-4206-A1F3-A67B260C20F6")]
    public interface IUserInfos
    {
        string FirstName { get; }
        string LastName { get; }
        string Email { get; }
        string FullName { get; }
    }


}
