/*
 * Static factories build success and failure results carrying IsOk, an optional Message and an
 * optional Exception. The generic variants also carry a Value. Each factory returns a new object,
 * so no two results share state. All properties remain publicly settable after creation.
 */
using System;

namespace Velsara.Common.Util
{
    public class CommonOperationResult
    {
        /// <summary>
        /// Leaves Message null. Use the Ok overload that takes both a value and a message to set
        /// both.
        /// </summary>
        public static CommonOperationResult<TResult> OkWithValue<TResult>(TResult value)
        {
            return new CommonOperationResult<TResult> { IsOk = true, Value = value };
        }

        public static CommonOperationResult Ok(string message = null)
        {
            return new CommonOperationResult { IsOk = true, Message = message };
        }

        /// <summary>
        /// With only a message argument, TResult cannot be inferred and must be written out. Value
        /// stays at default(TResult).
        /// </summary>
        public static CommonOperationResult<TResult> Ok<TResult>(string message = null)
        {
            return new CommonOperationResult<TResult> { IsOk = true, Message = message };
        }

        public static CommonOperationResult<TResult> Ok<TResult>(TResult value, string message = null)
        {
            return new CommonOperationResult<TResult> { IsOk = true, Value = value, Message = message };
        }

        /// <summary>
        /// The Error overloads leave Value at default(TResult). ErrorWithValue keeps a value
        /// alongside IsOk false, as IsOk false results in TestCompaniesProvider do with their error
        /// status.
        /// </summary>
        public static CommonOperationResult<TResult> Error<TResult>(string message)
        {
            return new CommonOperationResult<TResult> { IsOk = false, Message = message };
        }

        public static CommonOperationResult<TResult> Error<TResult>(string message, Exception ex)
        {
            return new CommonOperationResult<TResult> { IsOk = false, Message = message, Exception = ex };
        }

        public static CommonOperationResult<TResult> ErrorWithValue<TResult>(string message, TResult result)
        {
            return new CommonOperationResult<TResult> { IsOk = false, Message = message, Value = result };
        }

        public static CommonOperationResult<TResult> ErrorWithValue<TResult>(string message, Exception ex, TResult value)
        {
            return new CommonOperationResult<TResult> { IsOk = false, Message = message, Exception = ex, Value = value };
        }

        public static CommonOperationResult Error(string message)
        {
            return new CommonOperationResult { IsOk = false, Message = message };
        }

        public static CommonOperationResult Error(Exception exception)
        {
            return new CommonOperationResult { IsOk = false, Exception = exception };
        }

        public static CommonOperationResult Error(string message, Exception exception)
        {
            return new CommonOperationResult { IsOk = false, Message = message, Exception = exception };
        }

        /// <summary>
        /// The success flag. Message and Exception are optional and may both be null on either
        /// outcome.
        /// </summary>
        public bool IsOk { get; set; }

        public string Message { get; set; }

        public Exception Exception { get; set; }
    }
}
