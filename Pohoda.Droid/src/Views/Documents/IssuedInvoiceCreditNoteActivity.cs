/*
 * Declares the Android screens for the issued credit note: a tabbed document screen, a single-item
 * screen and a liquidation screen. The document activity inherits its behavior from
 * IssuedInvoiceActivityBase and adds only its layout and ordered pager tabs. Each tab pairs a
 * title, a fragment type and a child view model of the activity's ViewModel. The credit note's
 * item data model is IssuedInvoiceCorrectiveTaxDocumentItem, the same type the corrective tax
 * document screens use, while its numerical series, factory and liquidation types are its own. The
 * item and liquidation activities have empty bodies and rely on their generic bases.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCreditNote;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
	/// <summary>
	/// Because these configuration changes are handled in place, rotating the device or toggling
	/// the keyboard does not recreate the activity and its pager. AdjustResize fits the window
	/// around the soft keyboard.
	/// </summary>
	[Android.App.Activity(
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = Android.Content.PM.LaunchMode.Standard,
		WindowSoftInputMode = Android.Views.SoftInput.AdjustResize,
		ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		ParentActivity = typeof(MainActivity))]
	public class IssuedInvoiceCreditNoteActivity : IssuedInvoiceActivityBase
		<	
			Core.DataModels.Documents.IssuedInvoiceCreditNote, 
			Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, 
			IssuedInvoiceCreditNoteViewModel,
			Core.DataModels.NumericalSeries.IssuedInvoiceCreditNoteNumericalSerie,
			Core.DataFactory.IssuedInvoiceCreditNoteFactory, 
			IssuedInvoiceCreditNoteItemViewModel,
			Core.DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation,
			IssuedInvoiceCreditNoteLiquidationViewModel
		>
	{
		protected override int GetLayoutId() => Resource.Layout.Activity_ViewPager;

		/// <summary>
		/// Returns five to seven tabs: four fixed ones, then VAT when allowed, note, and
		/// liquidations only for a document that is not enabled for editing.
		/// </summary>
		protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
		{
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocHeaderTitle,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteHeaderChildFragment),
				ViewModel.HeaderViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.TabPayment,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNotePaymentChildFragment),
				ViewModel.PaymentViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocDetailTitle,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteDetailChildFragment),
				ViewModel.DetailViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocDetailItems,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteItemListChildFragment),
				ViewModel.ItemsViewModel);

			// A null result does not equal true, so the VAT tab is left out. In that case the note
			// tab sits at index 4 instead of 5.
			if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
			{
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocVatTitle,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteVatChildFragment),
				ViewModel.VatViewModel);
			}

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.TabNote,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteNoteChildFragment),
				ViewModel.NoteViewModel);

			// Example: a read-only credit note with VAT allowed yields seven tabs, with
			// liquidations last at index 6.
			if (!isEnabled)
			{
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocLiquidationsTitle,
				typeof(Fragments.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteLiquidationListChildFragment),
				ViewModel.LiquidationsChildViewModel);
			}
		}
	}

	/// <summary>
	/// All item editing comes from DocumentItemActivity, typed to the credit note, the shared item
	/// model and the credit note factory.
	/// </summary>
	[Android.App.Activity(Theme = "@style/PohodaTheme.Base", LaunchMode = Android.Content.PM.LaunchMode.Standard, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		ParentActivity = typeof(MainActivity), WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public class IssuedInvoiceCreditNoteItemActivity : DocumentItemActivity
	<
		Core.DataModels.Documents.IssuedInvoiceCreditNote,
		Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, 
		IssuedInvoiceCreditNoteItemViewModel,
		Core.DataFactory.IssuedInvoiceCreditNoteFactory
	>
	{
	}

	/// <summary>
	/// Liquidation display is inherited from DocumentLiquidationActivityBase, typed here to credit
	/// note liquidations and their view model.
	/// </summary>
	[Android.App.Activity(
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		ParentActivity = typeof(MainActivity), 
		WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public sealed class InvoiceCreditNoteLiquidationActivity : DocumentLiquidationActivityBase
	<
		Core.DataModels.Documents.IssuedInvoiceCreditNote,
		Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem,
		Core.DataModels.Liquidations.IssuedInvoiceCreditNoteLiquidation,
		IssuedInvoiceCreditNoteLiquidationViewModel
	>
	{
	}
}
