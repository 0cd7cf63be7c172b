/*
 * COM-visible read-only view of the last internal error message and HTTP error code.
 */
using System;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.Helper.COMModels
{
    [ComVisible(true)]
    [Guid("15C0DC77-81F2-41FB-9A71-3E512A47634E")]
    public interface IApiHelper
    {
        string InternalLastErrorMessage { get; }
        int InternalLastHttpErrorCode { get; }
    }
}
