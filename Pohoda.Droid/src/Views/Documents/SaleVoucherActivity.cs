/*
 * Shows a sale voucher as a tabbed page whose tabs depend on IsSaleVoucher, fiscal module support
 * and VAT. Besides the base item fab it manages a second fab for adding payments, and each page
 * change shows or hides both by current page and edit rights. A change of IsSaleVoucher away from
 * the value seen when tabs were built reruns the activity-specific UI setup.
 */
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid.Widgets;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Velsara.Common.Extensions;
using Android.Content.PM;
using Pohoda.Core;
using Pohoda.Core.Util;
using Android.Views.Animations;
using Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;
using Android.Animation;
using Android.Runtime;
using Android.Views;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Droid.Views.Documents
{
	[Activity(ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
		Theme = "@style/PohodaTheme.Base",
		LaunchMode = LaunchMode.Standard,
		ParentActivity = typeof(MainActivity),
		WindowSoftInputMode = SoftInput.AdjustResize)]
	public sealed class SaleVoucherActivity : AccountableDocumentActivityBase<SaleVoucher, SaleVoucherItem, SaleVoucherViewModel, SaleVoucherNumericalSerie, SaleVoucherFactory, SaleVoucherItemViewModel>
	{
		/// <summary>
		/// This fab adds a payment. It is looked up after the base UI setup and shown only on the
		/// payment list tab.
		/// </summary>
		private Clans.Fab.FloatingActionButton addSaleVoucherPaymentCommandFab;
		/// <summary>
		/// Holds IsSaleVoucher as read during the last enumeration of GetFragments, for comparison
		/// with later property changes.
		/// </summary>
		private bool isSaleVoucherOriginalValue;

		protected override int GetLayoutId()
			=> Resource.Layout.activity_saleVoucher;

		protected override void InitUISpecific(Android.OS.Bundle bundle)
		{
			base.InitUISpecific(bundle);

			addSaleVoucherPaymentCommandFab = FindViewById<Clans.Fab.FloatingActionButton>(Resource.Id.add_sale_voucher_command);
		}

		/// <summary>
		/// The original value is captured only when enumeration starts, not when the method is
		/// called. With IsSaleVoucher true, Items is at 2 and payments at 3. With it false there is
		/// no items tab, and payments take index 2.
		/// </summary>
		protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(bool isEnabled)
		{
			isSaleVoucherOriginalValue = ViewModel.IsSaleVoucher;

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle, typeof(SaleVoucherHeaderChildFragment), ViewModel.HeaderViewModel);
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle, typeof(SaleVoucherDetailChildFragment), ViewModel.DetailViewModel);
			if (ViewModel.IsSaleVoucher)
			{
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems, typeof(SaleVoucherItemListChildFragment), ViewModel.ItemsViewModel);
			}
			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocLiquidationsTitle, typeof(SaleVoucherPaymentListChildFragment), ViewModel.PaymentListViewModel);

			if(AppFeatureDetection.IsFiscalModuleSupported)
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.EkasaDocumentTabTitle, typeof(SaleVoucherEkasaChildFragment), ViewModel.SaleVoucherEkasaViewModel);

			// The VAT tab also requires a sale voucher, so a document without the items tab never
			// gets it.
			if (ViewModel.CheckIfIsVatViewModelAllowed() && ViewModel.IsSaleVoucher)
				yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle, typeof(SaleVoucherVatChildFragment), ViewModel.VatViewModel);

			yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote, typeof(SaleVoucherNoteChildFragment), ViewModel.NoteViewModel);
		}

		/// <summary>
		/// Every branch runs the same two visibility checks, which read ViewPager.CurrentItem, and
		/// the page index is then stored on the view model.
		/// </summary>
		protected override void PageChanged(object sender, int i)
		{
			switch (i)
			{
				case 2: // Lines
					ShowOrHideFabItem();
					ShowOrHideAddSaleVoucherPaymentCommandFab();
				break;

				case 3: // Payment
					ShowOrHideFabItem();
					ShowOrHideAddSaleVoucherPaymentCommandFab();
				break;	

				default:
					ShowOrHideFabItem();
					ShowOrHideAddSaleVoucherPaymentCommandFab();
				break;
			}

			ViewModel.SelectedPage = i;
		}

		/// <summary>
		/// In sale voucher activity fab button will be shown only for documents with refund type: ITEMS and AMOUNT
		/// 
		/// OPEN_ITEMS and PAYMENT must be shown on separate fragment via special menu
		/// </summary>
		private void ShowOrHideFabItem()
		{
			// Index 2 is the items tab only when IsSaleVoucher is true, which this condition also
			// requires.
			if (ViewModel.CanEditDocumentItemSignificantData && ViewModel.IsSaleVoucher && !ViewModel.Data.RefundDocumentType.In(RefundDocumentTypeEnum.OpenItems, RefundDocumentTypeEnum.Payment) && ViewPager.CurrentItem == 2) // Lines
			{
				FabItem.Visibility = ViewStates.Visible;
				FabItem.Animate()?.TranslationY(0)?.SetInterpolator(new LinearInterpolator())?.Start();

				// If the menu flag is set, Open(false) is called first, and the flag is cleared in
				// every visible case.
				if (MenuIsOpen)
				{
					FabItem.Open(false);
				}

				MenuIsOpen = false;
			}
			else
			{
				FabItem.Visibility = ViewStates.Gone;
			}
		}

		private void ShowOrHideAddSaleVoucherPaymentCommandFab()
		{
			// The current page is compared with the payment list view model's TabIndex rather than
			// a fixed number, because the payments tab sits at 2 or 3 depending on IsSaleVoucher.
			if (ViewModel.CanEditDocumentItemSignificantData == false || ViewModel.PaymentListViewModel.TabIndex != ViewPager.CurrentItem)
			{
				addSaleVoucherPaymentCommandFab.Visibility = ViewStates.Gone;
				return;
			}

			addSaleVoucherPaymentCommandFab.Visibility = ViewStates.Visible;
			addSaleVoucherPaymentCommandFab.Animate()?.TranslationY(0)?.SetInterpolator(new LinearInterpolator())?.Start();
		}

		protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);

			// The setup reruns only when the new value differs from the captured one. It gets a
			// null bundle and, in this class, looks up the payment fab again after the base setup.
			if (propertyChangedEventArgs.PropertyName.Equals(nameof(ViewModel.IsSaleVoucher)) && isSaleVoucherOriginalValue != ViewModel.IsSaleVoucher)
			{
				InitUISpecific(null);
			}
		}
	}
}
