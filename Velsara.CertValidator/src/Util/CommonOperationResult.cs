/*
 * Carries success or failure with an optional message and exception, created through static
 * factories; the generic subclass adds a value.
 */
using System;

namespace Velsara.CertValidator.Util
{
    public class CommonOperationResult
    {
        public bool IsOk { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }

        public static CommonOperationResult<TResult> OkWithValue<TResult>(TResult value)
        {
            return new CommonOperationResult<TResult>
            {
                IsOk = true,
                Value = value
            };
        }

        public static CommonOperationResult Ok(string message = null)
        {
            return new CommonOperationResult { IsOk = true, Message = message };
        }

        /// <summary>
        /// The type argument must be given explicitly, e.g. Error&lt;int&gt;("text"), since nothing
        /// in the arguments lets it be inferred.
        /// </summary>
        public static CommonOperationResult<TResult> Error<TResult>(string message)
        {
            return new CommonOperationResult<TResult> { IsOk = false, Message = message };
        }

        public static CommonOperationResult<TResult> ErrorWithValue<TResult>(string message, TResult result)
        {
            return new CommonOperationResult<TResult>
            {
                IsOk = false,
                Message = message,
                Value = result
            };
        }

        public static CommonOperationResult<TResult> ErrorWithValue<TResult>(string message, Exception ex, TResult value)
        {
            return new CommonOperationResult<TResult>
            {
                IsOk = false,
                Message = message,
                Exception = ex,
                Value = value
            };
        }

        public static CommonOperationResult Error(string message)
        {
            return new CommonOperationResult { IsOk = false, Message = message };
        }

        /// <summary>
        /// Leaves Message null, which is why callers that print a message fall back to an empty
        /// string.
        /// </summary>
        public static CommonOperationResult Error(Exception exception)
        {
            return new CommonOperationResult { IsOk = false, Exception = exception };
        }

        public static CommonOperationResult Error(string message, Exception exception)
        {
            return new CommonOperationResult { IsOk = false, Message = message, Exception = exception };
        }
    }

    /// <summary>
    /// Value stays at its default on results from Error&lt;TResult&gt;, so check IsOk before
    /// reading it.
    /// </summary>
    public class CommonOperationResult<TResult> : CommonOperationResult
    {
        public TResult Value { get; set; }
    }
}
