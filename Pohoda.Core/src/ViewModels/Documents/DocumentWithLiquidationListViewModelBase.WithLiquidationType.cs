/*
 * Generic list base for documents that carry liquidations. Its constraints tie the document type
 * to its item and liquidation types. It swaps the section info provider for a liquidation-aware
 * one.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.View;

namespace Pohoda.Core.ViewModels.Documents
{
	public abstract class DocumentWithLiquidationListViewModelBase<TDocumentWithLiquidations, TDocumentItem, TLiquidation, TDocumentWithLiquidationFilterModel>
		: DocumentListViewModelBase<TDocumentWithLiquidations, TDocumentItem, TDocumentWithLiquidationFilterModel>
		where TDocumentWithLiquidations : DocumentWithLiquidations<TDocumentItem, TLiquidation>, new()
		where TDocumentItem : DocumentItem, new()
		where TLiquidation : Liquidation, new()
		where TDocumentWithLiquidationFilterModel : DocumentWithLiquidationAgendaFilterModel
	{
		private DocumentListSectionInfoProvider<TDocumentWithLiquidations> listSectionInfoProvider;

		/// <summary>
		/// Created lazily on first access, then the same instance is returned on every later
		/// access.
		/// </summary>
		public override DocumentListSectionInfoProvider<TDocumentWithLiquidations> ListSectionInfoProvider => listSectionInfoProvider ??= new DocumentWithLiquidationSectionInfoProvider<TDocumentWithLiquidations>();
	}
}
