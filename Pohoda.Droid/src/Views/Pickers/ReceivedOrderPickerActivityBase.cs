/*
 * Base for pickers whose source is received orders. It fixes the source document, item, view model
 * and unfinished received order grid row types, leaves the target document open and supplies the
 * received order picker layout. Concrete subclasses choose only the target document and item
 * types.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;

namespace Pohoda.Droid.Views.Pickers
{
	/// <summary>
	/// The target constraints match those of DocumentPickerActivityBase, which this class passes
	/// them on to.
	/// </summary>
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden
			| Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize,
		ParentActivity = typeof(MainActivity))]
	public abstract class ReceivedOrderPickerActivityBase<TTargetDocument, TTargetDocumentItem>
		: DocumentPickerActivityBase<ReceivedOrder, ReceivedOrderItem, ReceivedOrderPickerViewModelBase<TTargetDocument, TTargetDocumentItem>, TTargetDocument, TTargetDocumentItem,
			UnfinishedReceivedOrderTransferGridRow>
		where TTargetDocument : Document<TTargetDocumentItem>, new()
		where TTargetDocumentItem : DocumentItem, new()
	{
		protected override int GetContentView() => Resource.Layout.activity_received_order_picker;
	}
}
