/*
 * Lets the user enter the amount to liquidate for one document and returns it through the args
 * object. CreateDialog inflates a bound layout, shows the document totals and recomputes the
 * remaining amount on every edit of the amount field. The Pay button checks the amount against the
 * document's rest without current liquidations, then stores LiquidatedAmount and completes the
 * task with true. Cancel, a back press or a touch outside hide the keyboard and complete it with
 * false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using Pohoda.Core;
using System.Globalization;
using Pohoda.Core.Converters;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services.Dialogs;
using Pohoda.Droid.Dialogs;
using Pohoda.Droid.InputFilters;
using Pohoda.Droid.Widgets;
using Velsara.Common.Constants.Enums;
using Math = System.Math;

namespace Pohoda.Droid.Services.Dialogs
{
    public class DroidEnterDocumentLiquidatedAmountDialogService : IEnterDocumentLiquidatedAmountDialogService
    {
        /// <summary>
        /// Written by the text-change handler, then overwritten by ShowDialog with the document's
        /// RestToPay once the dialog is shown.
        /// </summary>
        private decimal restToPay;

        public Task<bool> ShowDialog(EnterDocumentLiquidatedAmountDialogArgs args)
        {
            // Show runs before restToPay is assigned, so the value left by the prefill's
            // text-change event is replaced.
            CreateDialog(args).Show();
            restToPay = args.LiquidatedDocument.RestToPay;
            return args.DialogCompletedTask;
        }

        private Dialog CreateDialog(EnterDocumentLiquidatedAmountDialogArgs args)
        {
            Android.App.Activity activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;
            // Limits input to two decimal places and to the given signed range.
            var inputFilters = new List<IInputFilter>
            {
                new MaxDecimalPlaceCountInputFilter(2), new DecimalInputFilter(-999999999999999999.9999999999m, 999999999999999999.9999999999m)
            };

            var builder = new AlertDialog.Builder(activity);
            var view = ((IMvxBindingContextOwner)activity).BindingInflate(Resource.Layout.enter_document_liquided_amount_layout, null);

            var inputMethodManager = ((InputMethodManager)activity.ApplicationContext.GetSystemService(Context.InputMethodService));
            TextView restToPayEditText = view.FindViewById<TextView>(Resource.Id.dialog_pay_to_pay_even);
            MultiLineTextView amountToPayEditText = view.FindViewById<MultiLineTextView>(Resource.Id.dialog_pay_amount_to_pay);

            amountToPayEditText.TextChanged += (sender, e) =>
            {
                EditText editText = (EditText)sender;
                editText.SetFilters(inputFilters.ToArray());
                // Text that cannot be parsed counts as zero. Example: with a rest of 100, typing
                // 30 shows 70; typing 150 gives -50, which the check below clamps to 0, as it does
                // for -80 typed against a rest of -50.
                var amountToPay = ParseAmount(editText.Text) ?? 0;
                restToPay = args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations - amountToPay;
                if ((args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations > 0 && restToPay < 0) ||
                    (args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations < 0 && restToPay > 0))
                {
                    restToPay = 0;
                }

                restToPayEditText.Text = restToPay.ToCurrencyString();
            };

            // Prefills AmountToPay in "0.00" form, which fires the text-change handler once.
            amountToPayEditText.Append(args.LiquidatedDocument.AmountToPay.ToString("0.00"));
            amountToPayEditText.FocusChange += (sender, e) =>
            {
                if (e.HasFocus)
                {
                    HandleFocus(activity, (EditText)sender);
                }
            };

            // For advance invoices the amount stays fixed at the prefilled AmountToPay.
            if (args.LiquidatedDocument.DocumentType == DocumentTypeEnum.AdvanceInvoice)
            {
                amountToPayEditText.Enabled = false;
            }

            view.FindViewById<TextView>(Resource.Id.dialog_pay_total_to_pay_edittext)
                .Text = args.LiquidatedDocument.TotalPriceWithVAT.ToCurrencyString();
            view.FindViewById<TextView>(Resource.Id.dialog_pay_to_pay_edittext)
                .Text = args.LiquidatedDocument.AmountToPay.ToCurrencyString();
            restToPayEditText.Text = args.LiquidatedDocument.RestToPay.ToCurrencyString();

            builder.SetView(view);
            builder.SetTitle(SharedStrings.ListItemActionPay);
            builder.SetCancelable(false);
            void onCancelAction()
            {
                inputMethodManager.HideSoftInputFromWindow(amountToPayEditText.WindowToken, HideSoftInputFlags.None);
                args.DialogCompleted(false);
            }

            builder.SetNegativeButton(SharedStrings.DialogCancelDiscard, (s, e) => { onCancelAction(); });
            // The empty handler only makes the builder create the Pay button; the real click
            // handler is attached on show.
            builder.SetPositiveButton(SharedStrings.ButtonPay, (s, e) => { });

            AlertDialog _dialog = builder.Create();
            _dialog.SetCanceledOnTouchOutside(true);
            // The buttons exist only once the dialog is shown, so the Pay handler is attached
            // here. It replaces the button's default dismissing click, so invalid input keeps the
            // dialog open.
            _dialog.ShowEvent += (sender, e) =>
            {
                _dialog.SetOnCancelListener(new DialogOnCancelListener((d) => onCancelAction()));

                _dialog.GetButton((int)DialogButtonType.Positive).Click += (sender2, e2) =>
                {
                    amountToPayEditText.Error = string.Empty;
                    var amountToPay = ParseAmount(amountToPayEditText.Text);
                    // The accepted range depends on the sign of the rest: for a rest of 100 it is
                    // (0, 100], and for a rest of -50 it is [-50, 0). Null, zero and out-of-range
                    // amounts show an error and bring the keyboard back.
                    if (amountToPay == null || (args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations < 0 && (amountToPay >= 0 || amountToPay < args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations))
                        || (args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations >= 0 && (amountToPay <= 0 || amountToPay > args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations)))
                    {
                        object restToPayText = new DecimalValueConverter().Convert(args.LiquidatedDocument.RestToPayWithoutCurrentLiquidations, typeof(string), null, CultureInfo.CurrentCulture);
                        amountToPayEditText.Error = string.Format(SharedStrings.AmountToBePaidInRange, 0, restToPayText, SharedStrings.HomeCurrencyShortcut);
                        inputMethodManager.ShowSoftInput(amountToPayEditText, ShowFlags.Forced);
                        return;
                    }

                    _dialog.Dismiss();
                    args.LiquidatedAmount = amountToPay;
                    args.DialogCompleted(true);
                };
            };
            return _dialog;
        }

        /// <summary>
        /// Tries invariant parsing first, then again with commas turned into dots, so "12.5" and
        /// "12,5" both give 12.5. Group separators are not allowed, so "1,234.5" returns null.
        /// </summary>
        private decimal? ParseAmount(string text)
        {
            if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out decimal amount))
            {
                return amount;
            }

            if (decimal.TryParse(text.Replace(",", "."), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, NumberFormatInfo.InvariantInfo, out amount))
            {
                return amount;
            }

            return null;
        }

        /// <summary>
        /// After a short delay, moves the caret to the end of the text on the UI thread.
        /// </summary>
        private async void HandleFocus(Android.App.Activity activity, EditText editText)
        {
            await Task.Delay(100);
            activity?.RunOnUiThread(() => { editText.SetSelection(editText.Text.Length); });
        }
    }
}
