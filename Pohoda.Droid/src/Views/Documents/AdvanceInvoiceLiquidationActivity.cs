/*
 * Runs the screen for a single advance invoice liquidation on top of the shared liquidation base.
 * Only the note field follows the enabled state. Pressing back while a busy action runs asks for
 * confirmation instead of leaving. Confirming finishes that action through a service resolved from
 * the IoC container. The view model's AdvanceInvoiceNotFound event is attached and detached
 * together with the base listeners, and it shows a dialog whose close button navigates up.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.Views;
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Services.BusyActionActivator;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Droid.Helpers;
using AlertDialog = AndroidX.AppCompat.App.AlertDialog;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public sealed class AdvanceInvoiceLiquidationActivity : DocumentLiquidationActivityBase<AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationViewModel>
    {
        protected override void EnableUISpecific(bool isEnabled)
        {
            Note.Enabled = isEnabled;
        }

        public override void OnBackPressed()
        {
            // While a busy action runs, back never leaves the screen. Choosing Yes only finishes
            // the busy action, and the empty No handler just dismisses the dialog. In both cases
            // base.OnBackPressed is not called, so the user must press back again.
            if (ViewModel.IsBusyActionRunning)
            {
                AlertDialog.Builder alertDialog = MaterialHelper.GetDialogBuilder(this);
                alertDialog.SetMessage(SharedStrings.DialogZFLiquidation);
                alertDialog.SetPositiveButton(SharedStrings.DialogZFLiquidationYes, (sender, args) =>
                {
                    Mvx.IoCProvider.Resolve<IBusyActionActivatorService>().FinishBusyAction();
                });
                alertDialog.SetNegativeButton(SharedStrings.DialogZFLiquidationNo, (sender, args) =>
                {
                });
                alertDialog.Show();
            }
            else
            {
                base.OnBackPressed();
            }
        }

        protected override void RegisterViewModelListeners()
        {
            base.RegisterViewModelListeners();
            // This subscription is removed in UnregisterViewModelListeners before the base
            // unregisters, mirroring the order used here.
            ViewModel.AdvanceInvoiceNotFound += AdvanceInvoiceNotFound;
        }

        protected override void UnregisterViewModelListeners()
        {
            ViewModel.AdvanceInvoiceNotFound -= AdvanceInvoiceNotFound;
            base.UnregisterViewModelListeners();
        }

        private void AdvanceInvoiceNotFound(object sender, EventArgs args)
        {
            AlertDialog.Builder alertDialog = MaterialHelper.GetDialogBuilder(this);
            alertDialog.SetMessage(SharedStrings.DialogZFNotExist);
            // The dialog's only button leaves the screen through OnNavigateUp.
            alertDialog.SetNeutralButton(SharedStrings.DialogClose, (dialogSender, dialogArgs) => { OnNavigateUp(); });
            alertDialog.Show();
        }
    }
}
