/*
 * Read-only token result: an idToken string and an integer expire, whose unit is not defined here.
 */
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Token
{
    [ComVisible(true)]
    [Guid("F2109A47-5454-4019-B31F-4E1ABE30F8EC")]
    public interface ITokenResponse
    {
        string idToken { get; }
        int expire { get; }
    }
}
