/*
 * Shows an HTML information dialog. ShowDialogIfNeeded asks the subclass whether the dialog may
 * appear, waits a delay, and then builds a full HTML page. The page combines two bundled
 * stylesheets, optional extra style markup and the subclass's body content, and is passed to the
 * dialog view model through navigation. Subclasses supply the visibility rule, the body HTML and
 * the confirm action, which receives the view model so it can read the do-not-show-again choice.
 */
using MvvmCross;
using MvvmCross.Navigation;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.ResourceLoader;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Dialogs;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.Html
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public abstract class HtmlInfoDialogServiceBase : IHtmlInfoDialogService
    {
        protected const string StyleTemplate = "<style>{0}</style>";

        private const string DefaultHtmlTemplate = "<head><meta name='viewport' content='width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no'><style>{0}</style><style>{1}</style>{2}</head><body><div class='container-fluid'>{3}</div></body>";

        private IResourceLoaderService resourceLoaderService;

        /// <summary>
        /// Delay between passing the visibility check and opening the dialog; CanShowDialog is not
        /// checked again after it.
        /// </summary>
        protected virtual int DialogShowDelayInMilliseconds { get; } = 1000;

        /// <summary>
        /// Resolved from the IoC container on first use and cached in the field after that.
        /// </summary>
        protected IResourceLoaderService ResourceLoaderService => resourceLoaderService ?? (resourceLoaderService = Mvx.IoCProvider.Resolve<IResourceLoaderService>());

        public async Task ShowDialogIfNeeded()
        {
            if (!CanShowDialog())
                return;

            await Task.Delay(TimeSpan.FromMilliseconds(DialogShowDelayInMilliseconds));

            await ShowDialog();
        }

        protected abstract bool CanShowDialog();

        protected abstract Task<string> CreateContentHtml();

        protected abstract Task ConfirmDialogAction(HtmlContentWithDoNotShowAgainCheckDialogViewModel vm);

        private async Task ShowDialog()
        {
            // Any failure while loading resources, building content or navigating is logged and
            // swallowed, so the caller's await still completes normally.
            try
            {
                var bootstrap = await ResourceLoaderService.ReadAsTextAsync("Resources.Css", "bootstrap.min.css");
                var main = await ResourceLoaderService.ReadAsTextAsync("Resources.Css", "main.min.css");
                var additionalStyles = await AddAdditionalStyles();
                var htmlContent = await CreateContentHtml();

                // Empty or whitespace content means there is nothing to show, so no dialog opens
                // and nothing is logged.
                if (htmlContent.IsNullOrWhiteSpace())
                    return;

                // Extra styles are joined with no separator and inserted into the head as they
                // are, so each entry must include its own style tags.
                var htmlString = string.Format(DefaultHtmlTemplate, bootstrap, main, additionalStyles.JoinStringsWith(string.Empty), htmlContent);
                var parameters = GetParameters(htmlString);

                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<HtmlContentWithDoNotShowAgainCheckDialogParams, CommonOperationResult>(typeof(HtmlContentWithDoNotShowAgainCheckDialogViewModel), parameters);
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e));
            }
        }

        protected virtual Task<IEnumerable<string>> AddAdditionalStyles() => Task.FromResult(Enumerable.Empty<string>());

        /// <summary>
        /// Returns the raw Base64 text of the image bytes; no data URI prefix is added here.
        /// </summary>
        protected string LoadImage(string imageName) => Convert.ToBase64String(ResourceLoaderService.ReadAsByteArray("Resources.Images", imageName));

        protected virtual HtmlContentWithDoNotShowAgainCheckDialogParams GetParameters(string dialogText) => new HtmlContentWithDoNotShowAgainCheckDialogParams
        {
            ContentHtml = dialogText,
            ConfirmAction = ConfirmDialogAction,
            IsDoNotShowAgainVisible = true,
            ConfirmButtonText = SharedStrings.DialogOkButton
        };
    }
}
