/*
 * Logs errors, optionally also showing an unexpected-error dialog, which is then awaited.
 */
using Pohoda.Core.Logging.Models;
using System.Threading.Tasks;

namespace Pohoda.Core.Logging
{
    public interface IErrorLogService
    {
        void LogError(LoggedError loggedError);

        Task LogErrorAndShowUnexpectedErrorDialog(LoggedError loggedError);
    }
}
