/*
 * Describes one error to log: the exception, an optional source position label, free-form
 * additional data and string properties. The Create overloads build it from an exception, or from
 * a plain message. For a message, the text and the current stack trace are wrapped in an
 * AppCenterErrorInfoException. The With methods fill in the remaining fields in a chainable style.
 */
using Pohoda.Core.Logging.AppCenter;
using MvvmCross;
using System;
using System.Collections.Generic;
using Velsara.Common.Extensions;
using Pohoda.Core.Util;

namespace Pohoda.Core.Logging.Models
{
    public class LoggedError
    {
        private Dictionary<string, string> errorProperties;

        public static LoggedError Create(Exception e)
		{
            return new LoggedError(e);
        }

        public static LoggedError Create(Exception e, string sourceCodePositionId)
        {
            var loggedError = Create(e);
            loggedError.SourceCodePositionId = sourceCodePositionId;
            return loggedError;
        }

        public static LoggedError Create(string message, string sourceCodePositionId)
        {
            var stackTraceProvider = Mvx.IoCProvider.Resolve<Services.IStackTraceProvider>();
            var stackTrace = stackTraceProvider.StackTrace;
            // The first line of the captured trace is dropped before the trace is attached to the
            // exception.
            stackTrace = stackTrace.RemoveLinesFromStart(1);
            var exception = new AppCenterErrorInfoException(message, stackTrace);

            return new LoggedError(exception) { SourceCodePositionId = sourceCodePositionId };
        }

        public Exception Exception { get; }
        public string SourceCodePositionId { get; private set; }
        public string AdditionalData { get; private set; }
        /// <summary>
        /// Created on first read, so an error without properties keeps a null backing field until
        /// something asks for them.
        /// </summary>
        public Dictionary<string, string> ErrorProperties => errorProperties ?? (errorProperties = new Dictionary<string, string>());

        private LoggedError(Exception exception)
        {
            Exception = exception;
        }

        public LoggedError WithErrorProperty(string key, string value)
        {
            // Uses indexer assignment, so a repeated key overwrites the earlier value instead of
            // throwing.
            ErrorProperties[key] = value;
            return this;
        }

        public LoggedError WithAdditionalData(string additionalData)
        {
            AdditionalData = additionalData;
            return this;
        }

        /// <summary>Keys of the error properties.</summary>
        public static class ErrorPropertyKeys
        {
            /// <summary>Keys for the ApiResponse.</summary>
            public static class ApiResponse
            {
                /// <summary>
                /// Key names used with WithErrorProperty to record details of an API response.
                /// </summary>
                public static readonly string StatusDescription = "ApiResponse_StatusDescription";
                public static readonly string ErrorCode = "ApiResponse_ErrorCode";
                public static readonly string ErrorMessage = "ApiResponse_ErrorMessage";
                public static readonly string Message = "ApiResponse_Message";
                public static readonly string ResponseBody = "ApiResponse_ResponseBody";
            }
        }
    }
}
