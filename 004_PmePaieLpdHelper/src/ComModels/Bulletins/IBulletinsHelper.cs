/*
 * COM-exposed helper whose EnvoiBulletins takes a filled IBulletins and returns a string; error
 * details come from LastErrorMessage and LastHttpErrorCode.
 */
using PmePaieApiClient.Helper.COMModels;
using System.Runtime.InteropServices;

namespace PmePaieLpdHelper.ComModels.Bulletins
{
    [ComVisible(true)]
    [Guid("F9DCE0B5-D684-4580-AC99-C4EA49967FDF")]
    public interface IBulletinsHelper: IApiHelper
    {
        string EnvoiBulletins(IBulletins bulletins);
        string LastErrorMessage { get; }
        
        int LastHttpErrorCode { get; }
    }
}
