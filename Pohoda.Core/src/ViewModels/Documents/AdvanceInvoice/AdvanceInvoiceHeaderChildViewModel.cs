/*
 * Header view model for an advance invoice: it hides the VAT payer field, locks the payment type
 * once the parent has a liquidation or a demand for payment, and reacts to changes of date and
 * business partner. A date change writes the new date into the parent document, then makes sure a
 * numerical series valid on that date is in use, either the default series or a freshly loaded
 * one, and puts the old date back if loading fails. Once a series is settled it re-checks the VAT
 * calculation method, clears an order date that would fall after the document date, and recomputes
 * the due date.
 */
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Constants.Enums;
using System.Threading;
using Pohoda.Core.DataModels.Extensions.Documents;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Services;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceHeaderChildViewModel : DocumentWithLiquidationHeaderChildViewModelBase<DataModels.Documents.AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory, AdvanceInvoiceItemViewModel,
        AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationViewModel>
    {
        public override bool ShowVatPayer => false;

        /// <summary>
        /// With no parent the base rule alone decides; otherwise the payment type is also locked
        /// while the parent has a liquidation or a demand for payment.
        /// </summary>
        public override bool IsPaymentTypeEditable => base.IsPaymentTypeEditable &&
                                                      (Parent == null || (!Parent.HasLiquidation &&
                                                                          !Parent.HasDocumentDemandForPayment));

        public override async Task SetDateAsync(DateTime date)
        {
            // Without a parent there is no document to change, so the call does nothing.
            if (Parent == null)
                return;

            // An unchanged date returns early, so no series lookup, message or due date update
            // runs.
            if (Parent.Data.Date == date)
                return;

            // The old date is kept so it can be restored if no valid series can be loaded.
            DateTime prevDate = Parent.Data.Date;
            Parent.Data.Date = date;

            // The current series is kept only when the new date lies within its ValidFrom–ValidTo
            // range, bounds included; a missing series or a date outside the range leads to a
            // switch.
            if (Parent.ActualNumericalSerie == null || Parent.ActualNumericalSerie.ValidFrom > date || Parent.ActualNumericalSerie.ValidTo < date)
            {
                if (Parent.DefaultNumericalSerie != null && Parent.DefaultNumericalSerie.ValidFrom <= date && Parent.DefaultNumericalSerie.ValidTo >= date)
                {
                    // Switching to the default series also takes its document number, and the
                    // variable symbol is rebuilt from the partner's source, or from the document
                    // number when no business partner is set.
                    Parent.Data.DocumentNumber = Parent.DefaultDocumentNumber;
                    Parent.ActualNumericalSerie = Parent.DefaultNumericalSerie;
                    var variableSymbolSource = Parent.Data.BusinessPartnerGuid.HasValue
                        ? await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetBusinessPartnerVariableSymbolSource(Parent.Data.BusinessPartnerGuid.Value)
                        : default;
                    await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().SetVariableSymbol(Parent.Data, variableSymbolSource);
                }
                else
                {
                    // Any earlier pending load is cancelled so it cannot finish after this one,
                    // and this load gets its own token.
                    Parent.NumericalSerieTokenSource?.Cancel();
                    Parent.NumericalSerieTokenSource = new CancellationTokenSource();

                    var getNumericalSerieResult = await Parent.LoadNumericalSerie(Parent.NumericalSerieTokenSource.Token);
                    // On failure the date is rolled back and the VAT, order date and due date
                    // steps are skipped.
                    if (!getNumericalSerieResult.IsOk)
                    {
                        Parent.Data.Date = prevDate;
                        return;
                    }
                }
            }

            // The VAT method check runs only after the series question is settled, against the new
            // date.
            CheckAndSetVatCalculationMethodOnDateChange(nameof(Parent.Data.Date));

            // Only the day parts are compared, so an order date on the same day as the document
            // passes whatever its time.
            if (Parent.Data.DateOrder.HasValue && Parent.Data.DateOrder.Value.Date > Parent.Data.Date.Date)
            {
                Parent.Data.DateOrder = null;
                await UserInteractionService.ShowMessageAsync(SharedStrings.DocDateOrderError);
            }

            // The due date is recomputed last, after the date and order date are final.
            await SetDueDateOnPaymentTypeChangeAsync();
        }

        public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            await base.OnBusinessPartnerChanged(businessPartner);
            // The partner's payment type is applied after the base handling, and the due date is
            // then recomputed from it.
            UpdatePaymentTypeByBusinessPartner(businessPartner);
            await SetDueDateOnPaymentTypeChangeAsync();
        }

        public AdvanceInvoiceHeaderChildViewModel()
        {

        }
    }
}
