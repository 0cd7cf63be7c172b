/*
 * COM-visible dual interface whose one method creates a helper manager for a chosen environment
 * and token.
 */
using System;
using System.Runtime.InteropServices;

using PmePaieLpdHelper.ComModels;
using PmePaieApiClient.COMModels;

namespace PmePaieLpdHelper
{
    [ComVisible(true)]
    [Guid("594ACDF3-BB76-41A7-BAAD-91FB9D3A82AA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ILpd
    {
        ILdpHelperManager CreateManager(EnEnvironement environement, string token);
    }
}
