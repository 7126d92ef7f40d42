/*
 * Registers a payment picker activity for expense cash transactions and their items; all behavior
 * comes from PaymentPickerActivityBase bound to those two types.
 */
using Android.App;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Droid.Views.Pickers
{
    /// <summary>
    /// Declaring these configuration changes keeps the activity running through rotation and
    /// keyboard changes instead of recreating it.
    /// </summary>
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        ParentActivity = typeof(MainActivity),
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.ScreenSize |
                               global::Android.Content.PM.ConfigChanges.Keyboard | global::Android.Content.PM.ConfigChanges.KeyboardHidden
    )]
    public class ExpenseCashTransactionPaymentPickerActivity : PaymentPickerActivityBase<ExpenseCashTransaction, ExpenseCashTransactionItem>
    {
    }
}
