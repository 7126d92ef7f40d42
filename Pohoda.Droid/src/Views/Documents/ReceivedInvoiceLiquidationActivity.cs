/*
 * Activity for a single liquidation of a received invoice. It declares no members and takes all
 * behaviour from DocumentLiquidationActivityBase, closed over the received invoice, its item,
 * liquidation and liquidation view model types.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Data = Pohoda.Core.DataModels;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// ParentActivity names MainActivity as the target of Up navigation.
    /// </summary>
    [Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity), WindowSoftInputMode = SoftInput.AdjustResize)]
    public class
        ReceivedInvoiceLiquidationActivity : DocumentLiquidationActivityBase<ReceivedInvoice, ReceivedInvoiceItem,
            ReceivedInvoiceLiquidation, ReceivedInvoiceLiquidationViewModel>
    {
    }
}
