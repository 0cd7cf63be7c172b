/*
 * COM dual interface that hands clients a helper configured for one environment, client ID, scope
 * and audience.
 */
using System.Runtime.InteropServices;
using Sage.CloudID.Helper.ComModels;

namespace Sage.CloudID.Helper
{
    [ComVisible(true)]
    [Guid("24DD6FCF-660D-4EA0-B5EC-08A95C9282BB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ISageCloudIdManager
    {
        ISageCloudIDHelper GetCloudIdHelper(EnSageCloudIDEnvironment environement, string clientId, string scope, string audience);
    }
}
