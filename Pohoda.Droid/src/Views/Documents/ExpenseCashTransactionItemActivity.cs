/*
 * Activity for editing a single item of an expense cash transaction. It adds nothing to the
 * generic document item activity, which is closed here over the expense cash transaction, its item
 * type, the item view model and the document factory. The attribute makes it a standard-launch
 * activity whose parent is the main activity.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Views.Fragments.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    [global::Android.App.Activity(
        LaunchMode = LaunchMode.Standard,
        Theme = "@style/PohodaTheme.Base",
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public sealed class ExpenseCashTransactionItemActivity : DocumentItemActivity<ExpenseCashTransaction, ExpenseCashTransactionItem, ExpenseCashTransactionItemViewModel, ExpenseCashTransactionFactory>
    {
    }
}
