/*
 * Shared base for pickers that move items from one document type into another. Each row wraps a
 * document transfer grid row in DocumentPickerGridRow, load-more is off, and the confirm menu item
 * runs the view model's confirm command.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Extensions;

namespace Pohoda.Droid.Views.Pickers
{
	public abstract class DocumentPickerActivityBase<
		TDocument,
		TDocumentItem,
		TPickerViewModel,
		TTargetDocument,
		TTargetDocumentItem,
		TDocumentTransferGridRow
		>
		: PickerActivityBase<DocumentPickerGridRow<TDocumentTransferGridRow>,
			TPickerViewModel,
			NavigationParentItemDetail>
		where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
		where TPickerViewModel :
		DocumentPickerViewModelBase<TDocument, TDocumentItem, TTargetDocument, TTargetDocumentItem,
			TDocumentTransferGridRow>
		where TTargetDocument : Document<TTargetDocumentItem>, new()
		where TTargetDocumentItem : DocumentItem, new()
		where TDocumentTransferGridRow : IDocumentTransferGridRow
	{
		protected override bool IsLoadMoreSupported => false;

		public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
		{
			// Any other item, or a confirm whose CanExecute is false, goes to the base handler.
			if (item.ItemId != Resource.Id.action_savetemplate || !ViewModel.ConfirmCommand.CanExecute(null))
				return base.OnOptionsItemSelected(item);

			// Returning true marks the confirm item as handled.
			ViewModel.ConfirmCommand.Execute(null);
			return true;
		}
	}
}
