/*
 * Hosts a single liquidation of an issued invoice. The generic liquidation base does all the work,
 * and this class only fixes the invoice, item, liquidation and liquidation view model types and
 * registers the activity with Android.
 */
using Android.App;
using Android.Content.PM;
using Android.Views;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class IssuedInvoiceLiquidationActivity : DocumentLiquidationActivityBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceLiquidation, IssuedInvoiceLiquidationViewModel>
    {
    }
}
