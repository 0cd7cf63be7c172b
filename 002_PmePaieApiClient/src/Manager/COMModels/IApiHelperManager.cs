/*
 * Manager contract exposing the environment, last error message and HTTP code, a log switch with
 * FlushLog, and settable CustomerId and Key.
 */
using PmePaieApiClient.COMModels;

namespace PmePaieApiClient.Manager.COMModels
{
    public interface IApiHelperManager
    {
        EnEnvironement Environement { get; }
        string LastErrorMessage { get; }
        int LastHttpErrorCode { get; }
        bool EnableLog { get; set; }
        string CustomerId { get; set; }
        string Key { get; set; }
        void FlushLog();
    }
}
