/*
 * Shared base for the screen showing one liquidation of a document, with amount fields in home and
 * foreign currency and a note. InitUISpecific finds these views and prepares both amount fields.
 * EnableUISpecific enables the note only when editing is on and the liquidation comes from the
 * base document itself. On destruction the view model is closed before the base teardown runs.
 */
using System;
using Android.OS;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Droid.Views
{
    public abstract class DocumentLiquidationActivityBase<TDocument, TDocumentItem, TLiquidation, TDocumentLiquidationViewModel> :
        EntityTabbedActivity<TLiquidation, TDocumentLiquidationViewModel, DocumentLiquidationViewModelInitParam>
        where TDocumentItem : DocumentItem, new()
        where TDocument : DocumentWithLiquidations<TDocumentItem>, new()
        where TLiquidation : Liquidation, new()
        where TDocumentLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
    {
        /// <summary>
        /// Protected and assigned in InitUISpecific; each stays null until then.
        /// </summary>
        protected Android.Views.View Note;
        protected MultiLineTextView AmountInHomeCurrency;
        protected MultiLineTextView AmountInForeignCurrency;

        protected override void InitUISpecific(Bundle bundle)
        {
            AmountInHomeCurrency = FindViewById<MultiLineTextView>(Resource.Id.amountInHomeCurrencyEditText);
            AmountInForeignCurrency = FindViewById<MultiLineTextView>(Resource.Id.amountInForeignCurrencyEditText);

            InitializeAmountTextView(AmountInHomeCurrency);
            InitializeAmountTextView(AmountInForeignCurrency);

            Note = FindViewById(Resource.Id.noteMultiLineTextView);
        }

        /// <summary>
        /// Adds the input filter and strips one trailing comma from the current text, so "12,"
        /// becomes "12" but "12,," becomes "12,". A null view or null text changes nothing, because
        /// the check compares against true.
        /// </summary>
        private void InitializeAmountTextView(MultiLineTextView textView)
        {
            textView?.AddFilters(InputHelper.InputFilter);

            if (textView?.Text?.EndsWith(",") == true)
                textView.Text = textView.Text.Substring(0, textView.Text.Length - 1);

            textView?.Invalidate();
        }

        protected override void EnableUISpecific(bool isEnabled)
        {
            // With no Data loaded this stays false, so the note follows isEnabled alone.
            bool isFromOtherDocument = false;

            if (ViewModel.Data != null)
                isFromOtherDocument = ViewModel.Data.LiquidationOrigin != LiquidationOriginEnum.ZAKLADNI_DOKLAD;

            Note.Enabled = isEnabled && !isFromOtherDocument;
        }

        protected override void OnDestroy()
        {
            // CloseSelf runs before base.OnDestroy, while the view model is still reachable.
            ViewModel.CloseSelf();
            base.OnDestroy();
        }

        /// <summary>
        /// Error changes cause no focus movement on this screen.
        /// </summary>
        protected override void NotifyError()
        {
        }

        protected override int GetLayoutId()
        {
            return Resource.Layout.activity_documentliquidation;
        }
    }
}
