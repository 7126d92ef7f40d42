/*
 * Shows an HTML message dialog with a confirm button and an optional "do not show again" check
 * box. The caller fills a HtmlContentWithDoNotShowAgainCheckDialogParams, and Prepare copies its
 * values onto the view model. ConfirmCommand first awaits the optional ConfirmAction, passing the
 * view model so the callback can read DoNotShowAgain, and then closes the dialog with an Ok
 * result.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Velsara.Common.Util;

namespace Pohoda.Core.ViewModels.Dialogs
{
    public class HtmlContentWithDoNotShowAgainCheckDialogParams
    {
        public string ContentHtml { get; set; }
        public bool IsDoNotShowAgainVisible { get; set; }
        public string ConfirmButtonText { get; set; }
        /// <summary>
        /// Optional; when it is null, confirming only closes the dialog.
        /// </summary>
        public Func<HtmlContentWithDoNotShowAgainCheckDialogViewModel, Task> ConfirmAction { get; set; }
    }

    public class HtmlContentWithDoNotShowAgainCheckDialogViewModel :
        ViewModelBase<HtmlContentWithDoNotShowAgainCheckDialogParams>, IMvxViewModel<HtmlContentWithDoNotShowAgainCheckDialogParams, CommonOperationResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
        private Func<HtmlContentWithDoNotShowAgainCheckDialogViewModel, Task> ConfirmAction { get; set; }
        public string ContentHtml { get; set; }
        public bool DoNotShowAgain { get; set; }
        public bool IsDoNotShowAgainVisible { get; set; }
        public string ConfirmButtonText { get; set; }

        public IMvxAsyncCommand ConfirmCommand => new MvxAsyncCommand(Confirm);

        public override void Prepare(HtmlContentWithDoNotShowAgainCheckDialogParams parameters)
        {
            base.Prepare(parameters);

            ContentHtml = parameters.ContentHtml;
            ConfirmAction = parameters.ConfirmAction;
            IsDoNotShowAgainVisible = parameters.IsDoNotShowAgainVisible;
            ConfirmButtonText = parameters.ConfirmButtonText;
        }

        /// <summary>
        /// The callback is awaited before the close call, so if the callback throws, the close call
        /// is not reached.
        /// </summary>
        private async Task Confirm()
        {
            if (ConfirmAction != null)
            {
                await ConfirmAction.Invoke(this);
            }

            await NavigationService.Close(this, CommonOperationResult.Ok());
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
            base.ViewDestroy(viewFinishing);
        }
    }
}
