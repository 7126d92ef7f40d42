/*
 * Declares the Android screens for the corrective tax document: a tabbed document screen and a
 * single-item screen. The document activity gets its behavior from IssuedInvoiceActivityBase,
 * typed to this document's model, item, numerical series, factory and liquidation types. It
 * supplies only a layout id and the ordered pager tabs. Each tab pairs a title, a fragment type
 * and one child view model read from the activity's ViewModel, so all tabs work on that one view
 * model's state.
 */
using System.Collections.Generic;
using Android.Content.PM;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
	/// <summary>
	/// Because screen size, orientation and keyboard changes are listed here, Android does not
	/// recreate the activity when the device rotates or the keyboard is toggled. AdjustResize
	/// shrinks the window while the soft keyboard is open.
	/// </summary>
	[Android.App.Activity(
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = Android.Content.PM.LaunchMode.Standard, 
		WindowSoftInputMode = Android.Views.SoftInput.AdjustResize,
		ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		ParentActivity = typeof(MainActivity))]
	public class IssuedInvoiceCorrectiveTaxDocumentActivity : IssuedInvoiceActivityBase
		<	
			Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument, 
			Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, 
			IssuedInvoiceCorrectiveTaxDocumentViewModel,
			Core.DataModels.NumericalSeries.IssuedInvoiceCorrectiveTaxDocumentNumericalSerie,
			Core.DataFactory.IssuedInvoiceCorrectiveTaxDocumentFactory, 
			IssuedInvoiceCorrectiveTaxDocumentItemViewModel,
			Core.DataModels.Liquidations.IssuedInvoiceCorrectiveTaxDocumentLiquidation,
			IssuedInvoiceCorrectiveTaxDocumentLiquidationViewModel
		>
	{
		protected override int GetLayoutId() => Resource.Layout.Activity_ViewPager;

		/// <summary>
		/// Yields the tabs lazily in display order: header, payment, detail, items, optional VAT,
		/// note, then optional liquidations. Because this is an iterator, the view model properties
		/// are read only when the pager enumerates the sequence.
		/// </summary>
		protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
		{
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocHeaderTitle,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentHeaderChildFragment),
				ViewModel.HeaderViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.TabPayment,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentPaymentChildFragment),
				ViewModel.PaymentViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocDetailTitle,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentDetailChildFragment),
				ViewModel.DetailViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocDetailItems,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentItemListChildFragment),
				ViewModel.ItemsViewModel);

			// Comparing with true turns a null result into a skipped tab. When VAT is left out,
			// the note tab moves from index 5 to index 4.
			if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
			{
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocVatTitle,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentVatChildFragment),
				ViewModel.VatViewModel);
			}

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.TabNote,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentNoteChildFragment),
				ViewModel.NoteViewModel);

			// Liquidations are listed only when the document is not enabled for editing. For
			// example, an editable document with VAT gets six tabs, and a read-only one gets
			// seven.
			if (!isEnabled)
			{
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
				SharedStrings.DocLiquidationsTitle,
				typeof(Fragments.Documents.IssuedInvoiceCorrectiveTaxDocument.IssuedInvoiceCorrectiveTaxDocumentLiquidationListChildFragment),
				ViewModel.LiquidationsChildViewModel);
			}
		}
	}

	/// <summary>
	/// The body is empty because item editing comes entirely from DocumentItemActivity, bound by
	/// these type arguments to the same document, item, item view model and factory.
	/// </summary>
	[Android.App.Activity(
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = Android.Content.PM.LaunchMode.Standard,
		ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		ParentActivity = typeof(MainActivity), 
		WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
	public sealed class IssuedInvoiceCorrectiveTaxDocumentItemActivity : DocumentItemActivity 
	<
		Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument,
		Core.DataModels.DocumentItems.IssuedInvoiceCorrectiveTaxDocumentItem, 
		IssuedInvoiceCorrectiveTaxDocumentItemViewModel,
		Core.DataFactory.IssuedInvoiceCorrectiveTaxDocumentFactory
	>
	{
	}
}
