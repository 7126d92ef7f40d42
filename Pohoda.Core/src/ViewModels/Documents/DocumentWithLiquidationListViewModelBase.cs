/*
 * Document list base for documents with liquidations. It only replaces the list section info
 * provider with a DocumentWithLiquidationSectionInfoProvider.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.View;

namespace Pohoda.Core.ViewModels.Documents
{
    /// <summary>
    /// Base ViewModel for list that contains DocumentWithLiquidation entities
    /// </summary>
    public abstract class DocumentWithLiquidationListViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentWithLiquidationFilterModel>
        : DocumentListViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentWithLiquidationFilterModel>

        where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem>, new()
        where TDocumentItem: DocumentItem, new()
        where TDocumentWithLiquidationFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Created lazily on the first read of ListSectionInfoProvider and reused on every later
        /// read.
        /// </summary>
        private DocumentListSectionInfoProvider<TDocumentWithLiquidations> listSectionInfoProvider;
        public override DocumentListSectionInfoProvider<TDocumentWithLiquidations> ListSectionInfoProvider => listSectionInfoProvider ??= new DocumentWithLiquidationSectionInfoProvider<TDocumentWithLiquidations>();
    }
}
