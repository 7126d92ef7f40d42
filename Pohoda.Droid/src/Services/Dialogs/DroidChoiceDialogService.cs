/*
 * Shows a list of choices in an Android alert dialog and reports the outcome through the args
 * object. ShowDialog builds the dialog on the current top activity and listens to the adapter's
 * ChoiceSelected event. When a choice is picked, it writes the value and action back into args and
 * completes the task with true; a cancel completes it with false. ShowDialogAndExecuteAction
 * awaits that result and then runs the stored action.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using MvvmCross;
using MvvmCross.Platforms.Android;
using AndroidX.AppCompat.App;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Util;
using Pohoda.Droid.Dialogs;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Services.Dialogs
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class DroidChoiceDialogService : IChoiceDialogService
    {
        async Task IChoiceDialogService.ShowDialogAndExecuteAction<TValue>(ChoiceDialogArgs<TValue> args)
        {
            var result = await ShowDialog(args);

            // A cancelled dialog never reaches the action below, so nothing runs.
            if (!result)
            {
                return;
            }

            args.SelectedChoiceAction?.Invoke();
        }

        public async Task<bool> ShowDialog<TValue>(ChoiceDialogArgs<TValue> args)
        {
            var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            AlertDialog.Builder builder = MaterialHelper.GetDialogBuilder(currentActivity);
            var items = args.Choices.ToList();
            var adapter = new ChoiceDialogAdapter<TValue>(currentActivity, items);

            builder.SetTitle(args.Title);
            // The message is set only when there is nothing to pick, so an empty list still shows
            // text.
            if (items.Count == 0)
            {
                builder.SetMessage(args.Message);
            }

            // Taps are handled through the adapter's ChoiceSelected event below, so this handler
            // does nothing.
            builder.SetAdapter(adapter, (sender, e) =>
            {
            });

            AlertDialog dialog = builder.Show();

            // Subscribed after Show because the handler needs the dialog instance to dismiss it.
            adapter.ChoiceSelected += (sender, choice) =>
            {
                args.SelectedChoice = choice.Value;
                args.SelectedChoiceAction = choice.Action;
                args.DialogCompleted(true);
                dialog.Dismiss();
            };

            if (args.IsCancellable)
            {
                dialog.SetOnCancelListener(new DialogOnCancelListener((d) => args.DialogCompleted(false)));
            }
            else
            {
                // With cancelling turned off, only picking a choice completes the task.
                dialog.SetCancelable(false);
            }

            return await args.DialogCompletedTask;
        }
    }
}
