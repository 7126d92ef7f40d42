/*
 * Header child view model for issued corrective tax documents. Beyond the inherited header
 * behaviour, it refreshes payment type and due date whenever the business partner changes.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using IssuedInvoiceCorrectiveTaxDocumentDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    /// <summary>
    /// Header view model for issued invoice corrective tax document
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentHeaderChildViewModel : IssuedInvoiceHeaderChildViewModelBase<IssuedInvoiceCorrectiveTaxDocumentDocument, IssuedInvoiceCorrectiveTaxDocumentItem, IssuedInvoiceCorrectiveTaxDocumentViewModel, IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel, IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
        /// <summary>
        /// The base handling runs first. The payment type is then taken from the partner, and only
        /// after that is the due date recomputed, because it depends on the payment type just set.
        /// </summary>
        public override async Task OnBusinessPartnerChanged(BusinessPartner businessPartner)
        {
            await base.OnBusinessPartnerChanged(businessPartner);
            UpdatePaymentTypeByBusinessPartner(businessPartner);
            await SetDueDateOnPaymentTypeChangeAsync();
        }
    }
}
