// Stand-in for ServiceStack.Client's WebServiceException (not served): raised by JsonHttpClient
// for a reply with a non-success HTTP status; carries the status and the error body.
using System;
using ServiceStack.Text;

namespace ServiceStack
{
    public class WebServiceException : Exception, IHasStatusCode, IHasStatusDescription
    {
        public WebServiceException(string statusDescription) : base(statusDescription)
        {
            StatusDescription = statusDescription;
        }

        public int StatusCode { get; set; }

        public string StatusDescription { get; set; }

        /// <summary>The reply body as the server sent it.</summary>
        public string ResponseBody { get; set; }

        /// <summary>The error code of a JSON error body (its ResponseStatus, or the body itself), else the status description.</summary>
        public string ErrorCode { get; set; }

        /// <summary>The message of a JSON error body, if any.</summary>
        public string ErrorMessage { get; set; }

        internal static WebServiceException FromResponse(int statusCode, string statusDescription, string responseBody)
        {
            var exception = new WebServiceException(statusDescription)
            {
                StatusCode = statusCode,
                ResponseBody = responseBody,
                ErrorCode = statusDescription,
            };

            JsonObject error = TryParseObject(responseBody);
            if (error != null)
            {
                error = error.Object("ResponseStatus") ?? error;
                exception.ErrorCode = error.Get("ErrorCode") ?? exception.ErrorCode;
                exception.ErrorMessage = error.Get("Message");
            }

            return exception;
        }

        private static JsonObject TryParseObject(string body)
        {
            if (body == null || !body.TrimStart().StartsWith("{"))
            {
                return null;
            }

            try
            {
                return JsonObject.Parse(body);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
