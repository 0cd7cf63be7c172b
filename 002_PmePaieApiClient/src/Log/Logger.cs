/*
 * Broadcasts library errors through two static events: one for plain messages and one for
 * ApiClientException. Helpers and managers register through Subscribe, and every live subscriber
 * receives every error raised anywhere in the process.
 */
using PmePaieApiClient.Core.CustomException;
using System;

namespace PmePaieApiClient.Log
{
    public static class Logger
    {
        public delegate void ErrorEventHandler(string message);
        /// <summary>
        /// Starts with an empty delegate, so raising it never finds null.
        /// </summary>
        public static event ErrorEventHandler OnError = delegate { };

        public delegate void WebErrorEventHandler(ApiClientException e);
        public static event WebErrorEventHandler OnWebError = delegate { };

        /// <summary>
        /// Subscribes a target through a weak reference, so the static events do not keep it
        /// alive; its handlers remove themselves once it has been collected.
        /// </summary>
        public static void Subscribe<T>(T target, Action<T, string> onError, Action<T, ApiClientException> onWebError) where T : class
        {
            // The callbacks must reach the target only through their parameter; capturing it
            // directly would keep it alive.
            var weakTarget = new WeakReference<T>(target);
            ErrorEventHandler errorHandler = null;
            WebErrorEventHandler webErrorHandler = null;
            // Once the target is gone, whichever event fires next removes both handlers together;
            // until then the dead handlers stay attached.
            errorHandler = message =>
            {
                if (weakTarget.TryGetTarget(out T subscriber)) onError(subscriber, message);
                else { OnError -= errorHandler; OnWebError -= webErrorHandler; }
            };
            webErrorHandler = e =>
            {
                if (weakTarget.TryGetTarget(out T subscriber)) onWebError(subscriber, e);
                else { OnError -= errorHandler; OnWebError -= webErrorHandler; }
            };
            OnError += errorHandler;
            OnWebError += webErrorHandler;
        }

        public static void Error(string message)
        {
            OnError?.Invoke(message);
        }

        public static void Error(Exception e)
        {
            if (e is ApiClientException webError)
            {
                OnWebError?.Invoke(webError);
            }
            else
            {
                // Any other exception becomes a plain message with its stack trace after a line
                // break.
                Error(e.Message + "\r\n" + e.StackTrace);
            }
        }
    }
}
