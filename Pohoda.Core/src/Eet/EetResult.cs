/*
 * Result type for EET operations, carrying the document, a success flag, an optional message and,
 * for typed failures, an ErrorType. The non-generic EetResult class only forwards to the generic
 * factories so callers can omit the type argument, which is inferred from the document.
 * EetResultDisplayService reads these results to decide what to show the user.
 */
using Velsara.Eet.Constants;

namespace Pohoda.Core.Eet
{
    public static class EetResult
    {
        public static EetResult<TDocument> Success<TDocument>(TDocument document)
        {
            return EetResult<TDocument>.Success(document);
        }

        public static EetResult<TDocument> Success<TDocument>(TDocument document, string message)
        {
            return EetResult<TDocument>.Success(document, message);
        }

        public static EetResult<TDocument> Error<TDocument>(TDocument document, ErrorType errorType, string message)
        {
            return EetResult<TDocument>.Error(document, errorType, message);
        }

        public static EetResult<TDocument> Error<TDocument>(TDocument document, string message)
        {
            return EetResult<TDocument>.Error(document, message);
        }
    }

    /// <summary>
    /// Created through the static factories, though the setters stay public.
    /// </summary>
    public class EetResult<TDocument>
    {
        public static EetResult<TDocument> Success(TDocument document, string message = null)
        {
            return new EetResult<TDocument>
            {
                IsOk = true,
                Document = document,
                Message = message
            };
        }

        /// <summary>
        /// ErrorType is set only by this overload. The message-only Error and both Success
        /// factories leave it null.
        /// </summary>
        public static EetResult<TDocument> Error(TDocument document, ErrorType errorType, string message)
        {
            return new EetResult<TDocument>
            {
                IsOk = false,
                Document = document,
                ErrorType = errorType,
                Message = message
            };
        }

        public static EetResult<TDocument> Error(TDocument document, string message)
        {
            return new EetResult<TDocument>
            {
                IsOk = false,
                Document = document,
                Message = message
            };
        }

        public bool IsOk { get; set; }
        /// <summary>
        /// Nullable: callers such as EetResultDisplayService substitute a default when it is null.
        /// </summary>
        public ErrorType? ErrorType { get; set; }
        public string Message { get; set; }

        public TDocument Document { get; set; }
    }
}
