/*
 * COM-visible contract that reads paging figures from an HTTP response through ReadResponse and
 * exposes page and item counts as read-only properties.
 */
using System;
using System.Net.Http;
using System.Runtime.InteropServices;

namespace PmePaieApiClient.COMModels.Client
{
    [ComVisible(true)]
    [Guid("986ACC75-FDA7-4D99-ADD2-F8169F2CBCD2")]
    public interface IAPIPaginationHandler
    {
        int TotalPage { get; }
        int ItemsPerPage { get; }
        int TotalItems { get; }
        int CurrentPage { get; }
        void ReadResponse(HttpResponseMessage response);
    }
}
