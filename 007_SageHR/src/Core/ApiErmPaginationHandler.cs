using PmePaieApiClient.COMModels.Client;
using System.Linq;
using System.Net.Http;

namespace Sage.HR.Core
{
    /// <summary>
    /// Reads the paging of an ERM list from the response headers X-Page, X-Page-Items,
    /// X-Total-Items and X-Total-Pages; a missing header leaves its count at 0.
    /// </summary>
    public class ApiErmPaginationHandler : IAPIPaginationHandler
    {
        public int TotalPage { get; private set; }
        public int ItemsPerPage { get; private set; }
        public int TotalItems { get; private set; }
        public int CurrentPage { get; private set; }

        private static int ReadHeader(HttpResponseMessage response, string name)
        {
            return response.Headers.TryGetValues(name, out var values) && int.TryParse(values.FirstOrDefault(), out int value) ? value : 0;
        }

        public void ReadResponse(HttpResponseMessage response)
        {
            CurrentPage = ReadHeader(response, "X-Page");
            ItemsPerPage = ReadHeader(response, "X-Page-Items");
            TotalItems = ReadHeader(response, "X-Total-Items");
            TotalPage = ReadHeader(response, "X-Total-Pages");
        }
    }
}
