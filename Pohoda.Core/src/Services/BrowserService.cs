/*
 * Opens a user-supplied address in the system-preferred browser. It first adds an http scheme when
 * none is given and rejects anything that is still not an absolute URI. Each failure is reported
 * to the user through an alert.
 */
using MvvmCross;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Util;
using Velsara.Common.Extensions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Pohoda.Core.Services
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class BrowserService : IBrowserService
    {
        private IUserInteractionService userInteractionService;
        /// <summary>
        /// Resolved from the IoC container on first use, then cached in the field.
        /// </summary>
        private IUserInteractionService UserInteractionService =>
            userInteractionService ?? (userInteractionService = Mvx.IoCProvider.Resolve<IUserInteractionService>());

        public async Task TryOpenBrowser([MaybeNull] string url)
        {
            if (url.IsNullOrWhiteSpace())
            {
                return;
            }

            if (!url.StartsWith("http://") && !url.StartsWith("https://"))
            {
                url = $"http://{url}";
            }

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.ErrorUriNotWellFormed);
                return;
            }

            try
            {
                await Browser.OpenAsync(url, new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    PreferredToolbarColor = System.Drawing.Color.DarkBlue,
                    PreferredControlColor = System.Drawing.Color.White,
                    TitleMode = BrowserTitleMode.Show,
                });
            }
            catch (Exception ex)
            {
                // The alert is awaited before the exception is logged. Nothing is rethrown, so
                // callers never see the failure.
                await UserInteractionService.ShowAlertAsync(SharedStrings.ErrorBrowserOpenFailed);
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, nameof(BrowserService) + "." + nameof(TryOpenBrowser)));
            }
        }
    }
}
