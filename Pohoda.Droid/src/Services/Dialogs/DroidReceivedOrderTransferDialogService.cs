/*
 * Asks whether quantities from received orders and issue slips should be included when a received
 * order is transferred to an issued invoice. Each checkbox's enabled state and initial value come
 * from the args. The create-invoice button copies both checked states back into the args and
 * completes the task with true. Cancel and a back press complete it with false and leave the
 * output values unset. ShowDialog creates and shows the dialog, then awaits the args' completion
 * task.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;
using MvvmCross;
using MvvmCross.Platforms.Android;
using Pohoda.Core.Services.Dialogs.ReceivedOrderTransferDialogService;
using Pohoda.Core;
using Pohoda.Droid.Dialogs;

namespace Pohoda.Droid.Services.Dialogs
{
    public class DroidReceivedOrderTransferDialogService : IReceivedOrderTransferDialogService
    {
        public async Task<bool> ShowDialog(ReceivedOrderTransferDialogArgs args)
        {
            CreateDialog(args).Show();

            return await args.DialogCompletedTask;
        }

        private Dialog CreateDialog(ReceivedOrderTransferDialogArgs args)
        {
            Android.App.Activity currentActivity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            var builder = new AlertDialog.Builder(currentActivity);
            var view = LayoutInflater.FromContext(currentActivity).Inflate(Resource.Layout.receivedorder_transfer_dialog, null);

            var labelReceivedOrder = view.FindViewById<TextView>(Resource.Id.label_received_orders_included);
            var labelIssueSlip = view.FindViewById<TextView>(Resource.Id.label_issued_slips_included);
            var receivedOrderCheckBox = view.FindViewById<CheckBox>(Resource.Id.transfer_received_order_checkbox);
            var issueSlipCheckBox = view.FindViewById<CheckBox>(Resource.Id.transfer_issue_slip_checkbox);

            labelReceivedOrder.Text = SharedStrings.IncludeQuantityFromReceivedOrder;
            labelIssueSlip.Text = SharedStrings.IncludeQuantityFromIssueSlip;

            // A disabled checkbox still reports its default value when the create-invoice button
            // is pressed.
            receivedOrderCheckBox.Enabled = args.CheckBoxIncludeReceivedOrderEnabled;
            receivedOrderCheckBox.Checked = args.CheckBoxIncludeReceivedOrderDefaultValue;
            issueSlipCheckBox.Enabled = args.CheckBoxIncludeIssueSlipEnabled;
            issueSlipCheckBox.Checked = args.CheckBoxIncludeIssueSlipDefaultValue;
            void ReceivedOrderTransferDialogOkClicked()
            {
                args.CheckBoxIncludeReceivedOrderValue = receivedOrderCheckBox.Checked;
                args.CheckBoxIncludeIssueSlipValue = issueSlipCheckBox.Checked;
                args.DialogCompleted(true);
            }

            void ReceivedOrderTransferDialogCancelClicked() => args.DialogCompleted(false);

            builder.SetTitle(SharedStrings.TransferOrderToIssuedInvoice);
            builder.SetPositiveButton(SharedStrings.CreateInvoiceButton, (sender, eventArgs) => ReceivedOrderTransferDialogOkClicked());
            builder.SetNegativeButton(SharedStrings.Cancel, (sender, eventArgs) => ReceivedOrderTransferDialogCancelClicked());
            // Sends a back press down the same path as the Cancel button, so it also completes the
            // task with false.
            builder.SetOnCancelListener(new DialogOnCancelListener((d) => ReceivedOrderTransferDialogCancelClicked()));
            builder.SetView(view);
            return builder.Create();
        }
    }
}
