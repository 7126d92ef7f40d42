/*
 * Shows EET failures to the user: successful results and empty messages produce nothing, a
 * recognised settings problem gets an alert dialog with an error title, and every other failure
 * gets a plain alert. The attribute registers the class as a singleton, and
 * IUserInteractionService is resolved from the IoC container on each display.
 */
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Velsara.Eet.Constants;

namespace Pohoda.Core.Eet
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class EetResultDisplayService
    {
        /// <summary>
        /// Nothing is shown on success. A missing error type falls back to ErrorType.UnspecifiedError.
        /// </summary>
        public async Task DisplayMessageWhenError<TDocument>(EetResult<TDocument> result)
        {
            if (result.IsOk)
            {
                return;
            }
            
            await this.DisplayErrorMessage(result.ErrorType ?? ErrorType.UnspecifiedError, result.Message);
        }

        public async Task DisplayErrorMessage(ErrorType errorType, string message)
        {
            // Null, empty or whitespace messages are silently skipped, even for failed results.
            if (message.IsNullOrWhiteSpace())
            {
                return;
            }

            // certificate is not selected (EetSettingsIncomplete 1004) or EET settings are incomplete
            if (errorType == ErrorType.EetSettingsIncomplete && message.In(SharedStrings.EetCertificateNotSelectedChooseInSettings, SharedStrings.EetCertificateInvalidChooseInSettings, SharedStrings.EetDocumentSettingsIncompleteMissingTaxId, SharedStrings.EetSettingsIncomplete))
            {
                await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertDialogAsync(SharedStrings.Error, message);
                return;
            }

            await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowAlertAsync(message);
        }
    }
}
