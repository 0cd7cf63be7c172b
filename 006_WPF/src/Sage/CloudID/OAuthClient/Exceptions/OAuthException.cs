using System;

namespace Sage.CloudID.OAuthClient.Exceptions
{
    public class OAuthException : Exception
    {
        public OAuthException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class OAuthCancelledException : OAuthException
    {
        /// <summary>
        /// False when the caller's cancellation token ended the request.
        /// </summary>
        public bool CancelledByUser { get; }

        public OAuthCancelledException(bool cancelledByUser) : base(cancelledByUser ? "Cancelled by the user" : "Cancelled")
        {
            CancelledByUser = cancelledByUser;
        }
    }

    /// <summary>
    /// The sign-in service could not be reached or answered with an error.
    /// </summary>
    public class OAuthWebException : OAuthException
    {
        public OAuthWebException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class OAuthCloudIDWebException : OAuthWebException
    {
        /// <summary>
        /// The service's error code.
        /// </summary>
        public string Error { get; }

        public OAuthCloudIDWebException(string error, string message) : base(message)
        {
            Error = error;
        }
    }
}
