/*
 * Hosts an issued offer on Android by deriving from DocumentActivityBase with the offer, item,
 * numerical series, factory and view model types. It supplies a layout and a lazily produced tab
 * sequence, each entry pairing a title, a fragment type and one child view model of the offer view
 * model. The order is header, detail, items, VAT, note and detail text. VAT is included only when
 * the view model exists and allows it.
 */
using System.Collections.Generic;
using Pohoda.Core;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Documents
{
    /// <summary>
    /// Keyboard, orientation and screen size changes are handled without recreating the activity,
    /// and AdjustResize fits the window to the soft keyboard.
    /// </summary>
    [global::Android.App.ActivityAttribute(
        Theme = "@style/PohodaTheme.Base",
        LaunchMode = global::Android.Content.PM.LaunchMode.Standard,
        WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize,
        ConfigurationChanges = global::Android.Content.PM.ConfigChanges.Keyboard |
                               global::Android.Content.PM.ConfigChanges.KeyboardHidden |
                               global::Android.Content.PM.ConfigChanges.Orientation |
                               global::Android.Content.PM.ConfigChanges.ScreenSize,
        ParentActivity = typeof(MainActivity))]
    public sealed class IssuedOfferActivity : DocumentActivityBase<IssuedOffer,
        IssuedOfferItem, IssuedOfferViewModel, IssuedOfferNumericalSeries, IssuedOfferFactory, IssuedOfferItemViewModel>
    {
        protected override int GetLayoutId() => Resource.Layout.issued_offer_activity;

        /// <summary>
        /// Enumeration, not the call itself, runs this body, so the VAT check sees the view model
        /// as it is then.
        /// </summary>
        protected override IEnumerable<MvxFragmentPagerAdapterSingleViewModel.FragmentInfo> GetFragments(
            bool isEnabled)
        {
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocHeaderTitle,
                typeof(IssuedOfferHeaderChildFragment), ViewModel.HeaderViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailTitle,
                typeof(IssuedOfferDetailChildFragment), ViewModel.DetailViewModel);

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocDetailItems,
                typeof(IssuedOfferItemListChildFragment), ViewModel.ItemsViewModel);

            // The short-circuiting && skips the VAT call when ViewModel is null, which has the
            // same effect as the null-conditional form on the other screens.
            if (ViewModel != null && ViewModel.CheckIfIsVatViewModelAllowed())
            {
                yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.DocVatTitle,
                    typeof(IssuedOfferVatChildFragment), ViewModel.VatViewModel);
            }

            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(SharedStrings.TabNote,
                typeof(IssuedOfferNoteChildFragment), ViewModel.NoteViewModel);

            // The detail text tab always comes last, giving five tabs without VAT and six with it.
            yield return new MvxFragmentPagerAdapterSingleViewModel.FragmentInfo(
                SharedStrings.TabDetailText,
                typeof(IssuedOfferDetailTextChildFragment), ViewModel.DetailTextViewModel);
        }
    }
}
