/*
 * Shows an issued invoice as a tabbed page. The generic base is closed over the invoice, item,
 * numerical series, factory, item and liquidation view model types. This class supplies only the
 * layout and the ordered tabs, each pairing a title, a child fragment type and the view model it
 * binds to. The VAT tab is optional in the middle, and the liquidations tab can only come last.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Droid.Widgets;
using Pohoda.Core;
using Pohoda.Droid.Views.Fragments.Documents.IssuedInvoice;
using Android.Runtime;
using Android.Views;

namespace Pohoda.Droid.Views.Documents
{
	/// <summary>
	/// Android does not recreate the activity for the listed configuration changes, such as
	/// rotation or a keyboard appearing, and the window resizes for the soft keyboard.
	/// </summary>
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class IssuedInvoiceActivity : IssuedInvoiceActivityBase<IssuedInvoice, IssuedInvoiceItem, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel, IssuedInvoiceLiquidation, IssuedInvoiceLiquidationViewModel>
	{
		protected override int GetLayoutId()
					=> Resource.Layout.activity_issuedInvoice;

		/// <summary>
		/// This is an iterator, so ViewModel is read only as the adapter enumerates it. With VAT
		/// allowed and isEnabled false, the indexes are Header 0, Payment 1, Detail 2, Items 3, VAT
		/// 4, Note 5 and Liquidations 6. Without VAT, Note moves to 4 and Liquidations to 5.
		/// </summary>
		protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
		{
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle, typeof(IssuedInvoiceHeaderChildFragment), ViewModel.HeaderViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabPayment, typeof(IssuedInvoicePaymentChildFragment), ViewModel.PaymentViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle, typeof(IssuedInvoiceDetailChildFragment), ViewModel.DetailViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems, typeof(IssuedInvoiceItemListChildFragment), ViewModel.ItemsViewModel);

			// A null ViewModel makes this comparison false, so the VAT tab is skipped instead of
			// throwing here.
			if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle, typeof(IssuedInvoiceVatChildFragment), ViewModel.VatViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(IssuedInvoiceNoteChildFragment), ViewModel.NoteViewModel);

			// Tab ID keeps track of tab position by ordinal number, if liquidations tab existed on index different from last position it would break the ID tracking
			if (!isEnabled)
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocLiquidationsTitle, typeof(IssuedInvoiceLiquidationListChildFragment), ViewModel.LiquidationsChildViewModel);
		}
	}
}
