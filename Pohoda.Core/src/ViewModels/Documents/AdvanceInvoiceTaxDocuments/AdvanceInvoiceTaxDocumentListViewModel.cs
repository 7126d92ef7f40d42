/*
 * Root list of advance invoice tax documents with its own title and section info provider.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.View;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments
{
    [RootViewModel]
    public class AdvanceInvoiceTaxDocumentListViewModel : DocumentListViewModelBase<AdvanceInvoiceTaxDocument, AdvanceInvoiceTaxDocumentItem, AdvanceInvoiceTaxDocumentAgendaFilterModel>
    {
        private DocumentListSectionInfoProvider<AdvanceInvoiceTaxDocument> listSectionInfoProvider;

        #region Public properties

        /// <inheritdoc />
        public override string Title => SharedStrings.AdvanceInvoiceTaxDocumentTitle;

        /// <summary>
        /// Created lazily on the first read and cached in the field, so later reads return the same
        /// instance.
        /// </summary>
        public override DocumentListSectionInfoProvider<AdvanceInvoiceTaxDocument> ListSectionInfoProvider => listSectionInfoProvider ?? (listSectionInfoProvider = new AdvanceInvoiceTaxDocumentListSectionInfoProvider());

        #endregion
    }
}
