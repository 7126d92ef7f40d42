/*
 * Hosts editing of a single receipt cash transaction item. The generic item activity supplies all
 * behaviour, and this class only binds the receipt, item, item view model and factory types and
 * registers the activity.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Pohoda.Droid.Views.Documents
{
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class ReceiptCashTransactionItemActivity : DocumentItemActivity<ReceiptCashTransaction, ReceiptCashTransactionItem, ReceiptCashTransactionItemViewModel, ReceiptCashTransactionFactory>
    {
    }
}
