/*
 * COM-visible contract for request bodies, each converting itself to HttpContent for sending.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Client.COMModels
{
    [ComVisible(true)]
    [Guid("63E1E246-F33D-42E0-B371-543BB0A3ECA3")]
    public interface IAPIBody
    {
        HttpContent ToHttpContent();
    }
}
