using System;

namespace PmePaieApiClient.Core.CustomException
{
    /// <summary>
    /// Exception for website error
    /// </summary>
    public partial class ApiClientException : Exception
    {
        /// <summary>
        /// Values are kept in private fields and exposed through the Http* properties; Message from
        /// the base class carries the same text as HttpErrorMessage.
        /// </summary>
        private readonly int _statusCode;
        private readonly string _message;
        private readonly string _exceptionMessage;

        /// <summary>
        /// Initialize a new instance of the ApiClientException class
        /// </summary>
        /// <param name="statusCode">HTTP Status code</param>
        /// <param name="message">Error message</param>
        /// <param name="exceptionMessage">Exception message</param>
        public ApiClientException(int statusCode, string message, string exceptionMessage) : base(message)
        {
            _statusCode = statusCode;
            _message = message;
            _exceptionMessage = exceptionMessage;
        }

        /// <summary>
        /// HttpExceptionMessage is whatever the thrower passed and may differ from
        /// HttpErrorMessage.
        /// </summary>
        public string HttpErrorMessage => _message;
        public int HttpStatusCode => _statusCode;
        public string HttpExceptionMessage => _exceptionMessage;
    }
}
