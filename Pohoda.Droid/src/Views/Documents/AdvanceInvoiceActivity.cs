/*
 * Runs the Android screen for an advance invoice document, built on the shared base for documents
 * that carry liquidations. The screen supplies its layout and an ordered list of tabs, each paired
 * with a child view model of the activity's view model. When the view model's Data property
 * changes, it checks again whether VAT is allowed. If that answer has flipped, it re-applies the
 * edit-mode UI before storing the new answer, and it refreshes the options menu on every Data
 * change. It also chooses which floating buttons the liquidation tab shows.
 */
using System;
using System.ComponentModel;
using Android.App;
using Android.Content.PM;
using Android.Views;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Droid.Views.Fragments.Documents.AdvanceInvoice;
using Pohoda.Droid.Widgets;
using AdvanceInvoice = Pohoda.Core.DataModels.Documents.AdvanceInvoice;
using AdvanceInvoiceFactory = Pohoda.Core.DataFactory.AdvanceInvoiceFactory;
using AdvanceInvoiceItem = Pohoda.Core.DataModels.DocumentItems.AdvanceInvoiceItem;
using AdvanceInvoiceItemViewModel = Pohoda.Core.ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceItemViewModel;
using AdvanceInvoiceLiquidationViewModel = Pohoda.Core.ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceLiquidationViewModel;
using AdvanceInvoiceNumericalSerie = Pohoda.Core.DataModels.NumericalSeries.AdvanceInvoiceNumericalSerie;
using AdvanceInvoiceViewModel = Pohoda.Core.ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceViewModel;

namespace Pohoda.Droid.Views.Documents
{
    [Activity(Theme = "@style/PohodaTheme.Base",
        LaunchMode = LaunchMode.Standard,
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden,
        ParentActivity = typeof(MainActivity))]
    public sealed class AdvanceInvoiceActivity : DocumentWithLiquidationActivityBase<AdvanceInvoice,
        AdvanceInvoiceItem, AdvanceInvoiceViewModel, AdvanceInvoiceNumericalSerie, AdvanceInvoiceFactory,
        AdvanceInvoiceItemViewModel, AdvanceInvoiceLiquidation, AdvanceInvoiceLiquidationViewModel>
    {
        protected override int GetLayoutId() => Resource.Layout.documentadvanceinvoice;

        /// <summary>
        /// Tabs are yielded in display order: header, payment, detail, items, the optional VAT tab,
        /// note, and then liquidations only when isEnabled is false. For example, a document with
        /// VAT allowed and isEnabled false yields seven tabs, while one without VAT and isEnabled
        /// true yields five.
        /// </summary>
        protected override System.Collections.Generic.IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo>
            GetFragments(bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(AdvanceInvoiceHeaderChildFragment), ViewModel.HeaderViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabPayment,
                typeof(AdvanceInvoicePaymentChildFragment), ViewModel.PaymentViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(AdvanceInvoiceDetailChildFragment), ViewModel.DetailViewModel);
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(AdvanceInvoiceItemListChildFragment), ViewModel.ItemsViewModel);
            // The check is compared with true, so a null view model or a false result leaves out
            // the VAT tab.
            if (ViewModel?.CheckIfIsVatViewModelAllowed() == true)
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(AdvanceInvoiceVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(AdvanceInvoiceNoteChildFragment), ViewModel.NoteViewModel);
            if (!isEnabled)
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocLiquidationsTitle,
                    typeof(AdvanceInvoiceLiquidationListChildFragment), ViewModel.LiquidationsChildViewModel);
        }

        /// <summary>
        /// Data changes are handled entirely here and are not passed to the base handler; every
        /// other property name goes to the base.
        /// </summary>
        protected override void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName.Equals("Data"))
            {
                // The stored IsVatViewModelAllowed is compared with a fresh check, so the UI is
                // re-enabled only when VAT availability actually changes. The stored value is
                // updated afterwards, so the next Data change compares against the new answer.
                if (ViewModel.IsVatViewModelAllowed != ViewModel.CheckIfIsVatViewModelAllowed())
                {
                    EnableUISpecific(ViewModel.IsInEditMode);
                    ViewModel.IsVatViewModelAllowed = ViewModel.CheckIfIsVatViewModelAllowed();
                }
                // The options menu is rebuilt on every Data change, even when VAT availability
                // stays the same.
                InvalidateOptionsMenu();
            }
            else
            {
                base.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);
            }
        }

        /// <summary>
        /// The item button is always hidden. Liquidation buttons are offered only when paid is
        /// false and no liquidation exists yet: the menu variant when a cash transaction
        /// liquidation can be enabled, otherwise the single button. For example, paid false, zero
        /// liquidations and cash enabled shows FabLiqMenu and hides FabLiq.
        /// </summary>
        protected override void ResolveTabLiquidationFabVisibility(bool paid = false)
        {
            FabItem.Visibility = ViewStates.Gone;
            if (!paid && ViewModel.LiquidationsChildViewModel.Items.Count == 0)
            {
                if (ViewModel.LiquidationsChildViewModel.CanEnableCashTransactionLiquidationBtn)
                {
                    FabLiqMenu.Visibility = ViewStates.Visible;
                    // Animating TranslationY to 0 brings the button back to its resting position;
                    // the null-conditional calls skip the animation if no animator is returned.
                    FabLiqMenu.Animate()?.TranslationY(0)
                        ?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                        ?.Start();
                    FabLiq.Visibility = ViewStates.Gone;
                }
                else
                {
                    FabLiqMenu.Visibility = ViewStates.Gone;
                    FabLiq.Visibility = ViewStates.Visible;
                    FabLiq.Animate()?.TranslationY(0)
                        ?.SetInterpolator(new Android.Views.Animations.LinearInterpolator())
                        ?.Start();
                }
            }
            else
            {
                // If the document is paid or already has a liquidation, neither liquidation button
                // is shown.
                FabLiqMenu.Visibility = ViewStates.Gone;
                FabLiq.Visibility = ViewStates.Gone;
            }
        }
    }
}
