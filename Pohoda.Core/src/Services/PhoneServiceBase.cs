/*
 * Gives platform projects shared phone actions, dialing and composing email through
 * Xamarin.Essentials, and leaves the app store action to each platform subclass. Failures never
 * propagate: each one is logged under the concrete class and method name, and then an alert is
 * shown. An unsupported feature gets its own message; any other exception gets a general one.
 */
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using Xamarin.Essentials;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class PhoneServiceBase : IPhoneService
    {
        public abstract void OpenAppStoreWithCurrentApp();

        public async Task Call(string number)
        {
            try
            {
                // The FeatureNotSupportedException catch comes first because the general catch
                // below would otherwise take it as well.
                PhoneDialer.Open(number);
            }
            catch (FeatureNotSupportedException exception)
            {
                await LogErrorAndInformUser(exception, nameof(Call), SharedStrings.CallUnsupported);
            }
            catch (System.Exception exception)
            {
                await LogErrorAndInformUser(exception, nameof(Call), SharedStrings.UnspecifiedError);
            }
        }

        public async Task SendEmail(string email, string subject = null)
        {
            try
            {
                await Xamarin.Essentials.Email.ComposeAsync(new EmailMessage
                {
                    To = email.SplitEmailsSeparatedWithSemicolon().ToList(),
                    Subject = subject
                });
            }
            catch (FeatureNotSupportedException exception)
            {
                await LogErrorAndInformUser(exception, nameof(SendEmail), SharedStrings.EmailUnsupported);
            }
            catch (System.Exception exception)
            {
                await LogErrorAndInformUser(exception, nameof(SendEmail), SharedStrings.EmailClientUnavailable);
            }
        }

        private async Task LogErrorAndInformUser(System.Exception exception, string methodName, string message)
        {
            // GetType() gives the platform subclass's name, so logs show which implementation
            // failed.
            LogProvider.ErrorLog
                .LogError(LoggedError.Create(exception, GetType().Name + "." + methodName));
            await Mvx.IoCProvider.Resolve<IUserInteractionService>()
                .ShowAlertDialogAsync(SharedStrings.UnsupportedAction, message);
        }
    }
}
