/*
 * Shows toasts, alerts, snackbars and choice dialogs on Android for shared code. Nearly every
 * method targets the activity from GetActivity: the one set through DoWithViewContext if there is
 * one, otherwise the resolver's current top activity. ShowAlertAsync and ShowMessageAsync first
 * pass through a guard that logs blank messages instead of showing them. Short alerts become
 * snackbars and long ones become dialogs. The async dialog methods turn button callbacks into
 * tasks through a TaskCompletionSource, which is completed with the chosen DialogChoice.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Pohoda.Core;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Util;
using Pohoda.Droid.Dialogs;
using Pohoda.Droid.Helpers;
using Velsara.Common.Extensions;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;
using DialogChoice = Pohoda.Core.Services.DialogChoice;

namespace Pohoda.Droid.Services;

[IocRegisterIncludingInterfacesAsSingleton]
public class DroidUserInteractionService : IUserInteractionService
{
    /// <summary>
    /// Override set by DoWithViewContext. While it is null, GetActivity falls back to the
    /// top-activity resolver. It is instance state, so every caller of this instance sees the same
    /// override.
    /// </summary>
    private Android.App.Activity currentActivity;

    /// <summary>
    /// Points the service at the given activity, or at null to return to the top-activity fallback.
    /// It returns a disposable that restores whatever activity was set before the call. Any
    /// non-null object that is not an Activity throws before the field changes. Each handle
    /// restores the value it captured, so nested uses should be disposed in reverse order. For
    /// example, if the outer call sets A and the inner call sets B, disposing the inner handle
    /// brings back A.
    /// </summary>
    public IDisposable DoWithViewContext(object viewContext)
    {
        Android.App.Activity originalActivity = currentActivity;

        if (viewContext is Android.App.Activity activity)
        {
            currentActivity = activity;
        }
        else
        {
            if (viewContext == null)
            {
                currentActivity = null;
            }
            else
            {
                throw new Exception("Unknown view context specified. Activity expected.");
            }
        }

        return new UsingBlockExecutionHandler(() => { currentActivity = originalActivity; });
    }

    /// <summary>
    /// The container lookup of ICurrentActivityResolver runs on every call that has no override, so
    /// a change of top activity between calls is picked up.
    /// </summary>
    private Android.App.Activity GetActivity()
    {
        return currentActivity ?? MvvmCross.Mvx.IoCProvider.Resolve<ICurrentActivityResolver>().CurrentTopActivity;
    }

    public void ShowToast(string message)
    {
        Android.App.Activity activity = GetActivity();
        // The toast is built and shown on the activity's UI thread, using a spannable with a
        // centre-alignment span so the text is centred.
        activity.RunOnUiThread(() =>
        {
            var spanned = new SpannableString(message);
            spanned.SetSpan(new AlignmentSpanStandard(Android.Text.Layout.Alignment.AlignCenter), 0, message.Length - 1, SpanTypes.InclusiveExclusive);
            Toast.MakeText(activity, spanned, ToastLength.Long).Show();
        });
    }

    public Task ShowAlertDialogAsync(string title, string message)
    {
        Android.App.Activity activity = GetActivity();
        // The returned task completes only after DialogHelper's alert task finishes on the UI
        // thread, so callers that await it resume after the dialog is done. The result is null and
        // carries no data.
        var task = new TaskCompletionSource<object>();
        activity.RunOnUiThread(async () =>
        {
            await DialogHelper.ShowAlertAsync(activity, message, title);
            task.TrySetResult(null);
        });

        return task.Task;
    }

    public Task ShowAlertDialogWithClickableMessageAsync(string title, string message, string url)
    {
        Android.App.Activity activity = GetActivity();
        // Built the same way as ShowAlertDialogAsync. The task completes once DialogHelper's
        // clickable-message dialog task finishes.
        var task = new TaskCompletionSource<object>();
        activity.RunOnUiThread(async () =>
        {
            await DialogHelper.ShowAlertDialogWithClickableMessageAsync(activity, message, title);
            task.TrySetResult(null);
        });

        return task.Task;
    }

    public Task ShowAlertAsync(string message)
    {
        // Blank messages are logged rather than shown. Others go to ShowAlertInternal, which picks
        // between a dialog and a snackbar.
        return LogErrorIfMessageNullOrWhiteSpaceOrShowDialog(message, ShowAlertInternal);
    }

    /// <summary>
    /// Messages longer than 100 characters open an alert dialog with an empty title, and the
    /// returned task waits for that dialog. Shorter messages become a snackbar on the root view,
    /// and the returned task is already complete. For example, a 150-character message gives a
    /// dialog, while a 40-character or exactly 100-character message gives a snackbar.
    /// </summary>
    private Task ShowAlertInternal(string message)
    {
        if (message.Length > 100)
        {
            return ShowAlertDialogAsync(string.Empty, message);
        }

        Android.App.Activity currentActivity = GetActivity();
        View rootView = GetRootView(currentActivity);

        MaterialHelper.ShowSnackBar(currentActivity,
            new AlertMessageEventArgs(message), rootView);

        return Task.CompletedTask;
    }

    public void HideSnackBar()
    {
        MaterialHelper.HideSnackBar();
    }

    public Task ShowMessageAsync(string message)
    {
        return LogErrorIfMessageNullOrWhiteSpaceOrShowDialog(message, ShowMessageInternal);
    }

    /// <summary>
    /// Only the exact text "Not supported version" (an ordinal, case-sensitive match) takes the
    /// special path. It becomes the localized unsupported-version snackbar, whose tap calls
    /// DroidPhoneService.OpenAppStoreWithCurrentApp. Any other text goes through ShowAlertAsync, so
    /// the 100-character split applies. In both cases the returned task is already complete and
    /// does not wait for a dialog.
    /// </summary>
    private Task ShowMessageInternal(string message)
    {
        Android.App.Activity currentActivity = GetActivity();
        View rootView = GetRootView(currentActivity);

        if (message.Equals("Not supported version"))
        {
            MaterialHelper.ShowGooglePlaySnack(currentActivity, SharedStrings.SyncMessageNotSupportedVersion, rootView, view =>
            {
                // The phone service is resolved inside the callback, so the lookup happens only
                // when the snackbar action is tapped.
                var phoneService = MvvmCross.Mvx.IoCProvider.Resolve<DroidPhoneService>();
                phoneService.OpenAppStoreWithCurrentApp(currentActivity);
            });
            return Task.CompletedTask;
        }

        ShowAlertAsync(message);
        return Task.CompletedTask;
    }

    /// <summary>
    /// This guard is shared by ShowAlertAsync and ShowMessageAsync. Text that passes the
    /// IsNullOrWhiteSpace check goes to showDialogFunc, and that function's task is returned. Other
    /// text is logged as an error naming the target through the delegate's Method.Name, for example
    /// ShowAlertInternal, and a completed task is returned.
    /// </summary>
    private Task LogErrorIfMessageNullOrWhiteSpaceOrShowDialog(string message, Func<string, Task> showDialogFunc)
    {
        if (!message.IsNullOrWhiteSpace())
        {
            return showDialogFunc(message);
        }

        LogProvider.ErrorLog.LogError(
            LoggedError.Create($"Value passed as message is null or white space. Target method was {showDialogFunc.Method.Name}",
                $"{GetType().Name}.{nameof(LogErrorIfMessageNullOrWhiteSpaceOrShowDialog)}"));

        return Task.CompletedTask;
    }

    public async Task<bool> ShowYesNoDialogAsync(string title, string message)
    {
        return await DialogHelper.ShowYesNoDialogAsync(GetActivity(), title, message);
    }

    public void ShowDecisionDialog(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice)
    {
        DialogHelper.ShowYesNoDialog(GetActivity(), title, message, firstChoice, secondChoice);
    }

    /// <summary>
    /// The dialog is built on the main thread: directly if already there, otherwise through
    /// MvvmCross's main-thread dispatcher. The method then awaits the completion source. Because
    /// the dialog is not cancelable, only a button press sets that source. The returned value is
    /// the same DialogChoice instance that was passed in.
    /// </summary>
    public async Task<DialogChoice> ShowDecisionDialogAsync(string title, string message, DialogChoice negativeOption,
        DialogChoice positiveOption)
    {
        var completionSource = new TaskCompletionSource<DialogChoice>();

        var mainThreadDispatcher = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Base.IMvxMainThreadAsyncDispatcher>();
        if (mainThreadDispatcher.IsOnMainThread)
        {
            ShowDecisionDialog(title, message, negativeOption, positiveOption, completionSource);
        }
        else
        {
            await mainThreadDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                ShowDecisionDialog(title, message, negativeOption, positiveOption, completionSource);
            }, true);
        }

        return await completionSource.Task;
    }

    /// <summary>
    /// The negative button shows negativeOption and the positive button shows positiveOption. Each
    /// button runs its choice's action first and then completes the task with that choice. The
    /// keyboard is hidden from the activity before the dialog is shown.
    /// </summary>
    private void ShowDecisionDialog(string title, string message, DialogChoice negativeOption, DialogChoice positiveOption, TaskCompletionSource<DialogChoice> completionSource)
    {
        var currentActivity = GetActivity();
        AlertDialog.Builder alert = MaterialHelper.GetDialogBuilder(currentActivity);
        alert.SetTitle(title);
        alert.SetMessage(message);

        alert.SetNegativeButton(negativeOption.ButtonText, (sender, args) =>
        {
            negativeOption.ButtonAction?.Invoke();
            completionSource.TrySetResult(negativeOption);
        });

        alert.SetPositiveButton(positiveOption.ButtonText, (sender, args) =>
        {
            positiveOption.ButtonAction?.Invoke();
            completionSource.TrySetResult(positiveOption);
        });

        alert.SetCancelable(false);
        ActionHelper.HideKeyboardFrom(currentActivity);
        alert.Show();
    }

    /// <summary>
    /// Shows the message as a snackbar with one action, taken from firstChoice's text, action and
    /// duration. The snackbar is anchored to the activity's root view, but MaterialHelper receives
    /// the application context rather than the activity.
    /// </summary>
    public void ShowDecisionAlert(string title, string message, DialogChoice firstChoice)
    {
        Android.App.Activity activity = GetActivity();
        View rootView = GetRootView(activity);
        MaterialHelper.ShowSnackBar(activity.ApplicationContext,
            new AlertMessageEventArgs(message, firstChoice.ButtonText, firstChoice.ButtonAction, firstChoice.Duration), rootView);
    }

    /// <summary>
    /// Button slots map as follows: firstChoice is neutral, secondChoice is negative and
    /// thirdChoice is positive. Pressing any button runs that choice's action and completes the
    /// task with the choice. Unlike the two-choice dialog, this one stays cancelable. TrySetResult
    /// keeps only the first result if both a button and a cancel arrive.
    /// </summary>
    public Task<DialogChoice> ShowThreeChoiceDialogAsync(string title, string text, DialogChoice firstChoice,
        DialogChoice secondChoice, DialogChoice thirdChoice)
    {
        var tcs = new TaskCompletionSource<DialogChoice>();

        AlertDialog.Builder alert = MaterialHelper.GetDialogBuilder(GetActivity());
        alert.SetTitle(title);
        alert.SetMessage(text);

        alert.SetPositiveButton(thirdChoice.ButtonText, (sender, args) =>
        {
            thirdChoice.ButtonAction?.Invoke();
            tcs.TrySetResult(thirdChoice);
        });

        alert.SetNeutralButton(firstChoice.ButtonText, (sender, args) =>
        {
            firstChoice.ButtonAction?.Invoke();
            tcs.TrySetResult(firstChoice);
        });

        alert.SetNegativeButton(secondChoice.ButtonText, (sender, args) =>
        {
            secondChoice.ButtonAction?.Invoke();
            tcs.TrySetResult(secondChoice);
        });

        // Cancelling runs the third choice's action and completes the task with the third choice.
        alert.SetOnCancelListener(new DialogOnCancelListener(d =>
        {
            thirdChoice.ButtonAction?.Invoke();
            tcs.TrySetResult(thirdChoice);
        }));
        alert.Show();
        return tcs.Task;
    }

    /// <summary>
    /// Takes the first non-null of three views: the layout's relativelayout_root, then the window's
    /// content view, then the decor view's root. This gives screens without relativelayout_root a
    /// snackbar anchor as well.
    /// </summary>
    private static View GetRootView(Android.App.Activity currentActivity)
    {
        return currentActivity.FindViewById(Resource.Id.relativelayout_root) ?? currentActivity.Window.FindViewById(Resource.Id.content) ?? currentActivity.Window.DecorView.RootView;
    }
}
