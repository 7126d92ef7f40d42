
/*
 * Concrete corrective tax document view model. It supplies every type argument of the generic
 * base, creates its tab view models and names itself as the parent. LoadChildrenViewModels fills
 * seven children (header, payment, detail, items, note, liquidations and VAT), each being the
 * corrective-document variant. GetParentViewModel returns this same instance.
 */
namespace Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument
{
    /// <summary>
    /// ViewModel pro fakturu
    /// </summary>
    public class IssuedInvoiceCorrectiveTaxDocumentViewModel 
        : IssuedInvoiceCorrectiveTaxDocumentViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel, IssuedInvoiceCorrectiveTaxDocumentViewModel, DataFactory.IssuedInvoiceCorrectiveTaxDocumentFactory, IssuedInvoiceCorrectiveTaxDocumentItemViewModel, DataModels.NumericalSeries.IssuedInvoiceCorrectiveTaxDocumentNumericalSerie, DataModels.Liquidations.IssuedInvoiceCorrectiveTaxDocumentLiquidation>
    {
        /// <summary>
        /// Each call assigns a new instance to every child property, so children created by an
        /// earlier call are replaced rather than reused.
        /// </summary>
        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new IssuedInvoiceCorrectiveTaxDocumentHeaderChildViewModel();
            PaymentViewModel = new IssuedInvoiceCorrectiveTaxDocumentPaymentChildViewModel();
            DetailViewModel = new IssuedInvoiceCorrectiveTaxDocumentDetailChildViewModel();
            ItemsViewModel = new IssuedInvoiceCorrectiveTaxDocumentItemListChildViewModel();
            NoteViewModel = new IssuedInvoiceCorrectiveTaxDocumentNoteChildViewModel();
            LiquidationsChildViewModel = new IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildViewModel();
            VatViewModel = new IssuedInvoiceCorrectiveTaxDocumentVatChildViewModel();
        }

        /// <summary>
        /// Nastaveni parenta view modelu, 
        /// ktery se pak prenese
        /// do navazujicich view modelu.
        /// </summary>
        protected override IssuedInvoiceCorrectiveTaxDocumentViewModel GetParentViewModel() => this;
    }
}
