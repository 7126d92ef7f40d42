using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Android.App;
using Android.Content.PM;
using Android.Views;

namespace Pohoda.Droid.Views.Documents
{
	/// <summary>
	/// The sale voucher's item screen, which the voucher's new item and item rows open: all the
	/// behaviour comes from DocumentItemActivity, closed over the sale voucher types.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class SaleVoucherItemActivity : DocumentItemActivity<SaleVoucher, SaleVoucherItem, SaleVoucherItemViewModel, SaleVoucherFactory>
    {
    }
}
