/*
 * Builds and shows the app's alert, yes/no and confirmation dialogs, all from
 * MaterialHelper.GetDialogBuilder so they share one style. Callback-based methods take Actions for
 * the buttons. The Async variants wrap those callbacks in a TaskCompletionSource that completes
 * when a button is pressed or the dialog is cancelled. The ShowYesNoDialog overloads all funnel
 * into the seven-argument version, which supplies the cancel listener that makes dismissing
 * without a button count as the negative choice.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.AppCompat.App;
using AndroidX.Core.Text;
using Google.Android.Material.Dialog;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Pohoda.Core;
using Pohoda.Core.Services;
using Pohoda.Droid.Dialogs;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Helpers
{
    public static class DialogHelper
    {

        /// <summary>
        /// The returned Task completes with no value when the dialog is closed, either with the
        /// Close button or by cancelling it through back or an outside tap. It never reports which
        /// of the two happened.
        /// </summary>
        public static Task ShowAlertAsync(Context context, string message, string title = "")
        {
            var builder = MaterialHelper.GetDialogBuilder(context);
            builder.SetMessage(message);
            if (!string.IsNullOrWhiteSpace(title))
            {
                builder.SetTitle(title);
            }
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            // TrySetResult rather than SetResult, so a second close signal on an already completed
            // task is ignored instead of throwing.
            Action onClosedAction = () =>
            {
                tcs.TrySetResult(null);
            };

            builder.SetNegativeButton(SharedStrings.Close, (sender, args) =>
            {
                onClosedAction();
            });
            // Without the cancel listener, a dialog dismissed without pressing Close would leave
            // the Task pending forever.
            builder.SetOnCancelListener(new DialogOnCancelListener((d) =>
            {
                onClosedAction();
            }));

            builder.Show();
            return tcs.Task;
        }

        /// <summary>
        /// Show AlertDialog
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="message">message text</param>
        /// <param name="title">title</param>
        public static void ShowAlert(Context context, string message, string title = "")
        {
            var builder = MaterialHelper.GetDialogBuilder(context);
            builder.SetMessage(message);
            if (!string.IsNullOrWhiteSpace(title))
            {
                builder.SetTitle(title);
            }
            // The empty handler only gives the dialog a Close button; pressing it dismisses the
            // dialog and nothing else runs.
            builder.SetNegativeButton(SharedStrings.Close, (sender, args) => { });
            builder.Show();
        }

        /// <summary>
        /// The activity must implement IMvxBindingContextOwner, since the layout is inflated
        /// through MvvmCross binding. Any other activity makes the cast throw.
        /// </summary>
        public static Task ShowAlertDialogWithClickableMessageAsync(Android.App.Activity activity, string message, string title = "")
        {
            var builder = MaterialHelper.GetDialogBuilder(activity);
            var view = ((IMvxBindingContextOwner)activity).BindingInflate(Resource.Layout.DialogHtmlClick, null);
            var htmlTextView = view.FindViewById<HtmlTextView>(Resource.Id.htmlText);
            if (htmlTextView != null)
            {
                // The message is parsed as HTML in legacy mode, so markup such as links in the
                // string is rendered rather than shown as text.
                htmlTextView.HtmlText = HtmlCompat.FromHtml(message, HtmlCompat.FromHtmlModeLegacy);
            }
            
            builder.SetView(view);
            if (!string.IsNullOrWhiteSpace(title))
            {
                builder.SetTitle(title);
            }
            TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
            Action onClosedAction = () =>
            {
                tcs.TrySetResult(null);
            };

            builder.SetNegativeButton(SharedStrings.Close, (sender, args) =>
            {
                onClosedAction();
            });
            builder.SetOnCancelListener(new DialogOnCancelListener((d) =>
            {
                onClosedAction();
            }));

            builder.Show();
            // LinkMovementMethod lets the links in the rendered HTML be tapped.
            htmlTextView.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            return tcs.Task;
        }

        /// <summary>
        /// Show Document Copy prompt
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="cloneAction">action to call after confirming the copy</param>
        /// <param name="documentNumber">number of document to copy</param>
        public static void ShowDocumentCopyDialog(Context context, Action cloneAction, string documentNumber)
        {
            var builder = MaterialHelper.GetDialogBuilder(context);
            builder.SetTitle(SharedStrings.ListItemActionCopy);
            // The document number fills the placeholder in the DocumentCopyDialog format string.
            builder.SetMessage(string.Format(SharedStrings.DocumentCopyDialog, documentNumber));
            builder.SetNegativeButton(SharedStrings.DialogNegativeButton, (sender, args) => { });
            // Only the positive button triggers the copy. The negative button and cancelling just
            // close the dialog.
            builder.SetPositiveButton(SharedStrings.DialogPositiveButton, (sender, args) =>
            {
                cloneAction();
            });
            builder.Show();
        }

        /// <summary>
        /// Show YesNoDialog, callback is called only when OK is clicked
        /// </summary>
        /// <param name="context"></param>
        /// <param name="action"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        public static void ShowYesNoDialog(Context context, Action action, string title, string text)
        {
            // An empty negative action is passed so the negative button and the cancel listener
            // have something to call.
            ShowYesNoDialog(context, action, () => { }, title, text);
        }

        /// <summary>
        /// Show YesNoDialog, custom cancel handler is used
        /// </summary>
        /// <param name="context"></param>
        /// <param name="positiveAction"></param>
        /// <param name="negativeAction"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        public static void ShowYesNoDialog(Context context, Action positiveAction, Action negativeAction, string title, string text)
        {
            // This fills in the shared positive and negative button labels and delegates to the
            // overload that takes button texts.
            ShowYesNoDialog(context, positiveAction, SharedStrings.DialogPositiveButton, negativeAction, SharedStrings.DialogNegativeButton, title, text);
        }

        /// <summary>
        /// Shows YesNo dialog
        /// </summary>
        /// <param name="context"></param>
        /// <param name="positiveAction"></param>
        /// <param name="positiveButtonText"></param>
        /// <param name="negativeAction"></param>
        /// <param name="negativeButtonText"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        public static void ShowYesNoDialog(Context context, Action positiveAction, string positiveButtonText, Action negativeAction, string negativeButtonText, string title, string text)
        {
            var builder = MaterialHelper.GetDialogBuilder(context);
            builder.SetTitle(title);
            builder.SetMessage(text);
            // The negative button calls negativeAction directly, while the cancel listener below
            // calls it with a null check.
            builder.SetNegativeButton(negativeButtonText, (sender, args) =>
            {
                negativeAction();
            });
            builder.SetPositiveButton(positiveButtonText, (sender, args) =>
            {
                positiveAction();
            });
            // Back or an outside tap is treated like the negative button, so callers see the same
            // outcome for both.
            builder.SetOnCancelListener(new DialogOnCancelListener((d) =>
            {
                negativeAction?.Invoke();
            }));
            builder.Show();
        }

        /// <summary>
        /// Show YesNoDialog, Task returns confirmed true, otherwise refused 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Task<bool> ShowYesNoDialogAsync(Context context, string title, string text)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // The Task becomes true on the positive button and false on the negative button or
            // cancel. TrySetResult keeps only the first result.
            ShowYesNoDialog(context, () => tcs.TrySetResult(true), () => tcs.TrySetResult(false), title, text);
            return tcs.Task;
        }

        /// <summary>
        /// Show ConfirmationDialog, Task returns confirmed true, otherwise false for cancel 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static Task<bool> ShowConfirmationDialogAsync(Context context, string title, string text)
        {
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            // Same pattern as ShowYesNoDialogAsync, but over the confirmation dialog with its OK
            // and Cancel labels.
            ShowConfirmationDialog(context, () => tcs.TrySetResult(true), () => tcs.TrySetResult(false), title, text);
            return tcs.Task;
        }

        /// <summary>
        /// Show ConfirmationDialog, confirmedAction 
        /// </summary>
        /// <param name="context"></param>
        /// <param name="confirmedAction"></param>
        /// <param name="cancelledAction"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        public static void ShowConfirmationDialog(Context context, Action confirmedAction, Action cancelledAction, string title, string text)
        {
            // Unlike the yes/no dialog, the title is omitted when blank and the buttons use the
            // OK/Cancel strings.
            var builder = MaterialHelper.GetDialogBuilder(context);
            if (!string.IsNullOrWhiteSpace(title))
            {
                builder.SetTitle(title);
            }
            builder.SetMessage(text);

            builder.SetNegativeButton(SharedStrings.DialogCancelButton, (sender, args) =>
            {
                cancelledAction();
            });
            builder.SetPositiveButton(SharedStrings.DialogOkButton, (sender, args) =>
            {
                confirmedAction();
            });
            builder.SetOnCancelListener(new DialogOnCancelListener((d) =>
            {
                cancelledAction?.Invoke();
            }));
            builder.Show();
        }

        /// <summary>
        /// Show Dialog with yes no choices and ordering
        /// </summary>
        /// <param name="context"></param>
        /// <param name="title"></param>
        /// <param name="text"></param>
        /// <param name="firstChoice"></param>
        /// <param name="secondChoice"></param>
        public static void ShowYesNoDialog(Context context, string title, string text, DialogChoice firstChoice, DialogChoice secondChoice)
        {
            // The first choice becomes the positive button and the second the negative one.
            // Cancelling therefore runs the second choice's action.
            ShowYesNoDialog(context, firstChoice.ButtonAction, firstChoice.ButtonText, secondChoice.ButtonAction, secondChoice.ButtonText, title, text);
        }
    }
}
