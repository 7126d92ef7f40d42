/*
 * Runs an async action and turns thrown exceptions into an error CommonOperationResult instead of
 * letting them propagate.
 */
using System;
using System.Threading.Tasks;
using Velsara.Common.Extensions;
using Velsara.Common.Exceptions;
using Velsara.Common.Util;
using Pohoda.Core.Logging.Models;

namespace Pohoda.Core.Util
{
    public static class ExecutionUtils
    {
        /// <summary>
        /// Passes the action's own result through. An AppException keeps its message, and any other
        /// exception gets the shared UnableToSavePDF text without being logged.
        /// </summary>
        public static async Task<CommonOperationResult> DoWithExceptionsCatched(Func<Task<CommonOperationResult>> action)
        {
            try
            {
                return await action.Invoke();
            }
            catch (AppException e)
            {
                return CommonOperationResult.Error(e.Message, e);
            }
            catch (Exception e)
            {
                return CommonOperationResult.Error(SharedStrings.UnableToSavePDF, e);
            }
        }

        /// <summary>
        /// Success here means only that the action completed; the result is then Ok.
        /// </summary>
        public static async Task<CommonOperationResult> DoWithExceptionsCatched(Func<Task> action)
        {
            try
            {
                await action.Invoke();
                return CommonOperationResult.Ok();
            }
            catch (AppException e)
            {
                return CommonOperationResult.Error(e.Message, e);
            }
            catch (Exception e)
            {
                // Only non-AppException failures are written to the error log before being
                // wrapped.
                Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(e, nameof(DoWithExceptionsCatched)));
                return CommonOperationResult.Error(SharedStrings.UnableToSavePDF, e);
            }
        }
    }
}
