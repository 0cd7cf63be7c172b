/*
 * Adds an ApiClientException constructor that records an HTTP status code and message while
 * keeping the causing exception as InnerException.
 */
using System;
using System.Runtime.Serialization;

namespace PmePaieApiClient.Core.CustomException
{
    [Serializable]
    public partial class ApiClientException : Exception, ISerializable
    {
        public ApiClientException(int HttpStatusCode,string HttpErrorMessage, Exception innerException) : base(HttpErrorMessage, innerException)
        {
            _statusCode = HttpStatusCode;
            _message = HttpErrorMessage;
        }
    }
}
