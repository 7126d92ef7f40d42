/*
 * Forwards certificate validation errors to the app's error log, with the details attached as
 * additional data.
 */
using Pohoda.Core.Logging.Models;
using Velsara.CertValidator.Interfaces;

namespace Pohoda.Core.Logging.CertificateLogger
{
    public class CertificateErrorLogger : ICertificateErrorLogger
    {
        public void LogError(string message, string details)
        {
            var error = LoggedError.Create(message, string.Empty)
                                   .WithAdditionalData(details);

            LogProvider.ErrorLog.LogError(error);
        }
    }
}
