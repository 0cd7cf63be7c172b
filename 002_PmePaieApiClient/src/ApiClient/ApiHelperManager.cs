/*
 * Per-session settings for the API helpers: the target environment, the optional IAPIClient, and
 * the last error reported. EnableLog, CustomerId and Key only forward to the static
 * ApiClientManager, so every manager in the process reads and changes the same values. The
 * constructor also sets the namespace used to name the log file.
 */
using PmePaieApiClient.COMModels;
using PmePaieApiClient.Manager.COMModels;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Log;
using System;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Net.Http.Headers;

namespace PmePaieApiClient.ApiClient
{
    [ComVisible(false)]
    public class ApiHelperManager : IApiHelperManager
    {
        public IAPIClient? ApiClient { get; set; }

        public EnEnvironement Environment { get; }
        EnEnvironement IApiHelperManager.Environement => Environment;

        public string LastErrorMessage { get; set; }
        public int LastHttpErrorCode { get; set; }
        public bool EnableLog
        {
            get
            {
                return ApiClientManager.EnableLog;
            }
            set
            {
                ApiClientManager.EnableLog = value;
            }
        }
        public string CustomerId
        {
            get
            {
                return ApiClientManager.CustomerId;
            }
            set
            {
                ApiClientManager.CustomerId = value;
            }
        }
        public string Key
        {
            get
            {
                return ApiClientManager.Key;
            }
            set
            {
                ApiClientManager.Key = value;
            }
        }
            public ApiHelperManager(EnEnvironement environment)
        {
            Environment = environment;
            // Must be set before logging is first enabled, since AddLogger reads it only once. For
            // this class the value is "PmePaieApiClient.ApiClient"; for a derived class it is that
            // class's namespace.
            ApiClientManager.Namespaces = this.GetType().Namespace;
            // Errors reach the helpers through the static Logger; the manager takes them from the
            // same events, so COM clients can read them after a failed call.
            Logger.Subscribe(this, (manager, message) =>
            {
                manager.LastHttpErrorCode = 0;
                manager.LastErrorMessage = message;
            }, (manager, e) =>
            {
                // Web errors carry the HTTP status; plain errors above reset it to 0.
                manager.LastHttpErrorCode = e.HttpStatusCode;
                manager.LastErrorMessage = e.HttpErrorMessage;
            });
        }

        public void FlushLog()
        {
            ApiClientManager.FlushLog();
        }
    }
}
