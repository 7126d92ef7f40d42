/*
 * Item editing screen for cash transaction documents. It only plugs the cash transaction data,
 * item, item view model and factory types into the shared DocumentItemActivity.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.CashTransaction;

namespace Pohoda.Droid.Views.Documents;

/// <summary>
/// Same theme, parent, keyboard resize mode and handled configuration changes as the cash
/// transaction document activity.
/// </summary>
[Activity(Theme = "@style/PohodaTheme.Base",
    ParentActivity = typeof(MainActivity),
    WindowSoftInputMode = SoftInput.AdjustResize,
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard |
                           ConfigChanges.KeyboardHidden,
    LaunchMode = LaunchMode.Standard)]
public sealed class CashTransactionItemActivity
    : DocumentItemActivity<Core.DataModels.Documents.CashTransaction,
        CashTransactionItem, CashTransactionItemViewModel, CashTransactionFactory>
{
}
