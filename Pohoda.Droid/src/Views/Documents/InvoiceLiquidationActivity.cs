/*
 * Activity for the liquidation screen of issued invoices. All of its behaviour comes from
 * DocumentLiquidationActivityBase, bound here to the issued-invoice document, item, liquidation
 * and view model types. The attribute creates a new instance on each launch and resizes the window
 * when the soft keyboard is shown.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Multiple,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity),
        WindowSoftInputMode = SoftInput.AdjustResize)]
    public sealed class InvoiceLiquidationActivity : DocumentLiquidationActivityBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation, IssuedInvoiceLiquidationViewModel>
    {
    }
}
