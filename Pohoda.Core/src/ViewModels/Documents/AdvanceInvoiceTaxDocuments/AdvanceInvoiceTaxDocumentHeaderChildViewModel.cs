/*
 * Header section of an advance invoice tax document. It shows the VAT payer and business partner
 * and hides the payment type. It also turns off two partner-driven updates. When the parent
 * reports a DateTax change, it re-checks the VAT calculation method for that date after the base
 * handling.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataModels;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentHeaderChildViewModel : AccountableDocumentHeaderChildViewModel<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {

        #region Public properties

        /// <inheritdoc />
        public override bool ShowVatPayer => true;

        /// <inheritdoc />
        public override bool IsBusinessPartnerVisible => true;

        /// <inheritdoc />
        public override bool ShowPaymentType => false;

        #endregion

        #region Public methods

        /// <inheritdoc />
        public override Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            // Picking a business partner triggers no follow-up work in this header.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override Task SetCurrencyFromAddressBookByBusinessPartner(bool isFromStaticCache)
        {
            // The currency is not taken from the partner's address book entry.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override void HandleDataChange(ParentDataChanged e)
        {
            base.HandleDataChange(e);

            // Only DateTax changes prompt the VAT method check. Other properties get just the base
            // handling.
            if (e.Property == nameof(AdvanceInvoiceTaxDocument.DateTax))
            {
                CheckAndSetVatCalculationMethodOnDateChange(nameof(AdvanceInvoiceTaxDocument.DateTax));
            }
        }

        #endregion

    }
}
