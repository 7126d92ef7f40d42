/*
 * Edit screen for a sale voucher payment built on EntityTabbedActivity. InitUISpecific locates the
 * payment views, attaches the price input filter, applies the current edit state and registers the
 * received-amount field for error focus. EnableUISpecific combines the edit flag with view model
 * flags to set each control's enabled state, and runs again whenever IsSelectedPaymentCreditCard
 * changes. NotifyError moves focus to the first registered field showing an error, and
 * ReloadOldDataByViewModel resets the data and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Views;
using Android.Widget;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public sealed class
        SaleVoucherPaymentActivity : EntityTabbedActivity<SaleVoucherPayment, SaleVoucherPaymentViewModel,
            DocumentItemViewModelInitParam>
    {
        /// <summary>
        /// These are the fields NotifyError scans, in order. InitUISpecific clears and refills the
        /// list so that a repeated init adds no duplicates.
        /// </summary>
        private readonly List<MultiLineTextView> toCheck = new List<MultiLineTextView>();
        private Switch isPaymentSentToTerminalSwitch;
        private TextView variableSymbolTextView;
        private Spinner bankAccountSpinner;
        private MultiLineTextView receivedAmountTextView;

        /// <summary>
        /// Relies on the views found by InitUISpecific, and each control needs both isEnabled and
        /// its own flag. With isEnabled true but IsPaymentTerminalStatusSuccessByUser false, the
        /// variable symbol and bank account stay disabled. Enabling also focuses the received
        /// amount and selects its text, so typing replaces it.
        /// </summary>
        protected override void EnableUISpecific(bool isEnabled)
        {
            isPaymentSentToTerminalSwitch.Enabled = isEnabled && ViewModel.IsPaymentSentToTerminalSwitchEnabled;
            variableSymbolTextView.Enabled = isEnabled && ViewModel.IsPaymentTerminalStatusSuccessByUser;
            bankAccountSpinner.Enabled = isEnabled && ViewModel.IsPaymentTerminalStatusSuccessByUser;
            if (isEnabled)
            {
                receivedAmountTextView.RequestFocus();
                receivedAmountTextView.SelectAll();
            }
        }

        protected override int GetLayoutId()
        {
            return Resource.Layout.fragment_document_sale_voucher_payment;
        }

        protected override void InitUISpecific(Android.OS.Bundle bundle)
        {
            isPaymentSentToTerminalSwitch = FindViewById<Switch>(Resource.Id.CustomComponentSwitchWithTwoStates);
            variableSymbolTextView = FindViewById<TextView>(Resource.Id.FragmentInputPaymentFromCardVariableSymbol);
            bankAccountSpinner = FindViewById<Spinner>(Resource.Id.AutoCompleteTextViewBankAccount);
            receivedAmountTextView = FindViewById<MultiLineTextView>(Resource.Id.FragmentInputPaymentReceivedAmount);

            receivedAmountTextView?.AddFilters(InputHelper.InputFilterPrice);

            if (ViewModel != null)
            {
                EnableUISpecific(ViewModel.IsInEditMode);
            }

            toCheck.Clear();
            toCheck.Add(receivedAmountTextView);
        }

        /// <summary>
        /// Does nothing without view model errors; otherwise the focus request runs 200 ms later on
        /// the first erroring field.
        /// </summary>
        protected override void NotifyError()
        {
            if (ViewModel.Errors == null || ViewModel.Errors.Count == 0)
                return;

            MultiLineTextView firstViewWithError = toCheck
                .FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.Error));
            firstViewWithError?.PostDelayed(() => { firstViewWithError.RequestFocus(); }, 200);
        }

        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

            if (propertyChangedEventArgs.PropertyName.Equals(nameof(SaleVoucherPaymentViewModel
                    .IsSelectedPaymentCreditCard)))
            {
                EnableUISpecific(ViewModel.IsInEditMode);
            }
        }

        protected override void ReloadOldDataByViewModel()
        {
            ViewModel.ResetOldData();
            ViewModel.CloseSelf();
        }
    }
}
