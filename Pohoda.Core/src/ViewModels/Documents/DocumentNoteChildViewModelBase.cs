/*
 * Generic base for the note child of a document detail; it adds no members and only binds the
 * entity note base to document and item types.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.Documents
{
	public abstract class DocumentNoteChildViewModelBase<TDocument, TDocumentItem, TSyncableViewModel>
		: EntityNoteChildViewModelBase<TSyncableViewModel, TDocument, NavigationParentItemDetail>
		where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
		where TSyncableViewModel : SyncableEntityViewModelBase<TDocument, NavigationParentItemDetail>
	{
	}
}
