/*
 * Shared header logic for issued-invoice documents. It exposes the transaction-type choices and
 * locks the payment type once a liquidation or payment demand exists. It also handles changing the
 * document date. A date change can switch or reload the numerical series, and a failed reload
 * rolls the date back. After that it rechecks the VAT method, clears an order date that falls
 * after the new date, recomputes the due date, and copies the date into the tax date where the
 * document supports it. All state lives on the parent view model and its Data.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
    public abstract class IssuedInvoiceHeaderChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
        TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidationViewModel, TLiquidation>
        : DocumentWithLiquidationHeaderChildViewModelBase<TDocument, TDocumentItem, TParentDocumentViewModel,
            TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation, TLiquidationViewModel>
        where TDocument : IssuedInvoiceBase<TDocumentItem>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TParentDocumentViewModel : IssuedInvoiceViewModelBase<TDocument, TDocumentItem, TLiquidationViewModel, TParentDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel, TLiquidation>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
        where TLiquidationViewModel : DocumentLiquidationViewModelBase<TDocument, TDocumentItem, TLiquidation>
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// Gets a value indicating whether "Typ uctu" is shown
        /// </summary>
        public override bool ShowInvoiceType
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a list of available "Typ uctu"
        /// </summary>
        private List<InvoiceTypeEnum> invoiceTypeList;

        /// <summary>
        /// The enum list is built on first access and cached in invoiceTypeList. Every later read
        /// returns the same list instance.
        /// </summary>
        public List<InvoiceTypeEnum> InvoiceTypeList => invoiceTypeList ?? (invoiceTypeList = EnumHelper.GetEnumValuesAsList<InvoiceTypeEnum>());

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads as Parent == null || (no liquidation and
        /// no payment demand). Without a parent, only the base value decides.
        /// </summary>
        public override bool IsPaymentTypeEditable => base.IsPaymentTypeEditable && (Parent == null || !Parent.HasLiquidation && !Parent.HasDocumentDemandForPayment);

        public string InvoiceTypeLabelTitle { get { return SharedStrings.DocumentHeaderTransactionType; } }

        /// <summary>
        /// Does nothing without a parent or when the date is unchanged. Otherwise the new date is
        /// written first, because the series checks and the later steps read Parent.Data.Date.
        /// </summary>
        public override async Task SetDateAsync(DateTime date)
        {
            if (Parent == null)
                return;
            if (Parent.Data.Date == date)
                return;

            var prevDate = Parent.Data.Date;

            Parent.Data.Date = date;
            var origDocumentNumber = Parent.Data.DocumentNumber;
            // Both comparisons are lifted over nullable values. If ActualNumericalSerie is null,
            // each comparison yields false, so a missing series is treated as out of range, just
            // like a series whose ValidFrom..ValidTo span excludes the date.
            if (!(Parent.ActualNumericalSerie?.ValidFrom <= date && Parent.ActualNumericalSerie?.ValidTo >= date))
            {
                // The default series is preferred when its validity range covers the new date. In
                // that case the default document number is restored without any load.
                if ((Parent.DefaultNumericalSerie is { } ns) && ns.ValidFrom <= date && ns.ValidTo >= date)
                {
                    Parent.Data.DocumentNumber = Parent.DefaultDocumentNumber;
                    Parent.ActualNumericalSerie = Parent.DefaultNumericalSerie;
                    await Parent.AfterDocumentNumberChangedByNumericalSeriesChange(origDocumentNumber);
                }
                else
                {

                    // Cancels any series load still in flight from an earlier date change and
                    // creates a fresh token. Only the newest request can then complete against the
                    // current token.
                    Parent.NumericalSerieTokenSource?.Cancel();
                    Parent.NumericalSerieTokenSource = new CancellationTokenSource();

                    var result = await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token);

                    // On a failed load, only the date is put back to its previous value, and none
                    // of the later steps run.
                    if (!result.IsOk)
                    {
                        Parent.Data.Date = prevDate;
                        return;
                    }
                }
            }

            // Runs after the series has been settled, so the VAT method is checked against the
            // date that was kept.
            CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.Date));

            // Only the day parts are compared. An order time later in the same day as the document
            // is kept; an order dated the next day is cleared and the user is told.
            if (Parent.Data.DateOrder is DateTime orderDate && orderDate.Date > Parent.Data.Date.Date)
            {   //order date can not be later than document date
                Parent.Data.DateOrder = null;
                await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
            }

            // The due date is recomputed from the new date together with the document's identity,
            // type, business partner and payment type.
            Parent.Data.DateDue = await DocumentHelper.GetDueDate(Parent.Data.Date, Parent.Data.Guid, Parent.Data.DocumentType, Parent.Data.BusinessPartnerGuid, Parent.Data.PaymentTypeGuid);

            // Only documents implementing IDateTaxSupport carry a tax date. For those, it is
            // overwritten with the new document date.
            if (Parent.Data is IDateTaxSupport dateTaxSupport)
            {
                dateTaxSupport.DateTax = date;
            }
        }
    }
}
