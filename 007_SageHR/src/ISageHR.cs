/*
 * Declares the COM entry point, a dual interface whose single method builds a manager for a chosen
 * environment from a token.
 */
using PmePaieApiClient.COMModels;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel.DataAnnotations;
using PmePaieApiClient.Log;
using Sage.HR.ComModels;

namespace Sage.HR
{
    /// <summary>
    /// Interface Com
    /// </summary>
    [Guid("94E752C8-2A12-4DF7-9778-D8013CD37588")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface ISageHR
    {
        ISageHRManager CreateManager(EnEnvironement environment, string token);
    }
}
