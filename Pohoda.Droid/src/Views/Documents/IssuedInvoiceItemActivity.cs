/*
 * Hosts editing of a single issued invoice item. The generic item activity supplies all behaviour,
 * closed here over the invoice, item, item view model and invoice factory types.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Pohoda.Droid.Views.Documents
{
	/// <summary>
	/// Uses the same window and configuration settings as the invoice activity.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class IssuedInvoiceItemActivity : DocumentItemActivity<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceItemViewModel, IssuedInvoiceFactory>
    {
    }
}
