/*
 * Lets the user pick one cash register from the session's list and returns its Guid through the
 * args object. The dialog lists by name only the registers that FilterValidWithNoCurrency keeps
 * for today's date. A tap dismisses the dialog, stores the tapped register's Guid and completes
 * the task with true. The Cancel button or a back press completes it with false.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Pohoda.Core;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Droid.Dialogs;
using DialogArgsBase = Pohoda.Core.Services.Dialogs.DialogArgsBase;

namespace Pohoda.Droid.Services.Dialogs
{
    public class DroidPickCashRegisterDialogService : IPickCashRegisterDialogService
    {
        public Task<bool> ShowDialog(PickCashRegisterDialogArgs args)
        {
            var currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

            void onCancelAction()
            {
                args.DialogCompleted(false);
            }

            var builder = new AlertDialog.Builder(currentActivity);

            builder.SetTitle(SharedStrings.TabSettingsCashRegisters);
            builder.SetNegativeButton(SharedStrings.ListItemActionCancel, (sender, e) => { onCancelAction(); });
            builder.SetOnCancelListener(new DialogOnCancelListener((d) => onCancelAction()));
            var view = LayoutInflater.FromContext(currentActivity).Inflate(Resource.Layout.dialog_select_cash_register, null);
            builder.SetView(view);
            AlertDialog dialog = builder.Show();
            // The custom view is reached through the dialog, which holds it once Show has run.
            var listView = dialog.FindViewById<ListView>(Resource.Id.seleCashRegisterListView);
            dialog.FindViewById<TextView>(Resource.Id.titleTextView).Text = SharedStrings.SelectCashTransactionCashRegister;
            var today = System.DateTime.Today;
            var cashRegisters = Core.App.Session.CashRegisters.FilterValidWithNoCurrency(today).ToList();
            var cashRegisterNames = cashRegisters.Select(x => x.Name).ToArray();

            // The name array keeps the order of cashRegisters, so the tapped row's position
            // indexes straight into that list.
            listView.Adapter = new ArrayAdapter<string>(currentActivity, Resource.Layout.decimal_input_dialog_item, cashRegisterNames);

            listView.ItemClick += (sender, e) =>
            {
                dialog.Dismiss();
                args.SelectedCashRegisterId = cashRegisters[e.Position].Guid;
                args.DialogCompleted(true);
            };
            
            return args.DialogCompletedTask;
        }
    }
}
