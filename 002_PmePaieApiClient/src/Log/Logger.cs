using PmePaieApiClient.Core.CustomException;
using System;

namespace PmePaieApiClient.Log
{
    /// <summary>
    /// Static event hub: every subscriber receives every error, so handlers added by one instance
    /// also see errors raised for others.
    /// </summary>
    public static class Logger
    {
        public delegate void ErrorEventHandler(string message);
        /// <summary>
        /// Initialised with an empty delegate so raising the event never needs a null check even
        /// with no subscribers.
        /// </summary>
        public static event ErrorEventHandler OnError = delegate { };

        public delegate void WebErrorEventHandler(ApiClientException e);
        public static event WebErrorEventHandler OnWebError = delegate { };

        public static void Error(string message)
        {
            OnError?.Invoke(message);
        }

        public static void Error(Exception e)
        {
            // ApiClientException goes only to OnWebError; every other exception is flattened to
            // text and goes to OnError.
            if (e is ApiClientException webError)
            {
                OnWebError?.Invoke(webError);
            }
            else
            {
                Error(e.Message + "\r\n" + e.StackTrace);
            }
        }
    }
}
