/*
 * Exception type for web-service failures, with the three usual constructors forwarding the
 * message and inner exception to Exception.
 */
using System;

namespace ValtaRen.Core.Helpers
{
    public class WebServiceException : Exception
    {
        public WebServiceException()
        {
        }

        public WebServiceException(string message) : base(message)
        {
        }

        public WebServiceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
