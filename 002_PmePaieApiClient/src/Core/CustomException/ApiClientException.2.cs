using System;
using System.Runtime.Serialization;

namespace PmePaieApiClient.Core.CustomException
{
    [Serializable]
    public class ApiClientException : Exception, ISerializable
    {
        /// <summary>
        /// Public fields keep the status code and message available to callers alongside the
        /// exception's Message.
        /// </summary>
        public int HttpStatusCode;
        public string HttpErrorMessage;

        /// <summary>
        /// The message is passed to the base as well, so Message and HttpErrorMessage hold the same
        /// text.
        /// </summary>
        public ApiClientException(int HttpStatusCode,string HttpErrorMessage, Exception innerException) : base(HttpErrorMessage, innerException)
        {
            this.HttpStatusCode = HttpStatusCode;
            this.HttpErrorMessage = HttpErrorMessage;
        }
    }
}
