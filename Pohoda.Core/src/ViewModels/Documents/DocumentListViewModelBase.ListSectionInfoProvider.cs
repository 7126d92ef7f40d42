/*
 * Lazily creates one section info provider per document list view model and reuses it; the list
 * code clears its cache each time the first page of grid data is loaded.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.View;

namespace Pohoda.Core.ViewModels.Documents
{
	public abstract partial class DocumentListViewModelBase<TDocument, TDocumentItem, TDocumentFilterModel>
	{
		private DocumentListSectionInfoProvider<TDocument> listSectionInfoProvider;

		public virtual DocumentListSectionInfoProvider<TDocument> ListSectionInfoProvider => listSectionInfoProvider ?? (listSectionInfoProvider = new DocumentListSectionInfoProvider<TDocument>());
	}
}
