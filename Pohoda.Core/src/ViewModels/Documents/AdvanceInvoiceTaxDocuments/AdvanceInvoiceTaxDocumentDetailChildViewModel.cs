/*
 * Detail section of an advance invoice tax document. It keeps the base accountable-document
 * behaviour but hides the reverse charge, order number and order date fields.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    public class AdvanceInvoiceTaxDocumentDetailChildViewModel : AccountableDocumentDetailChildViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentViewModel, AdvanceInvoiceTaxDocumentNumericalSerie, AdvanceInvoiceTaxDocumentFactory, AdvanceInvoiceTaxDocumentItemViewModel>
    {

        #region Public properties

        /// <inheritdoc />
        public override bool IsReverseChargeVisible => false;

        /// <inheritdoc />
        public override bool IsOrderNumberVisible => false;

        /// <inheritdoc />
        public override bool IsOrderDateVisible => false;

        #endregion

    }
}
