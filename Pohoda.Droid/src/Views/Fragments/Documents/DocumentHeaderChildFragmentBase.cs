/*
 * Base for the header tab of document screens. Besides the inherited editable tab behaviour and
 * the header layout, it finds the optional currency exchange rate field, attaches an input filter
 * to it and hides the soft keyboard once that field loses focus. The field is looked up during
 * view creation. The focus handler is attached and detached in the base class's AddEventHandlers
 * and RemoveEventHandlers hooks, each guarded by a null check so that layouts without the field
 * still work.
 */
using System.Net.NetworkInformation;
using Google.Android.Material.TextField;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Android.Views;
using Android.Widget;
using Toolbar = Google.Android.Material.AppBar.MaterialToolbar;
using AndroidX.CoordinatorLayout.Widget;
using Pohoda.Core.Helpers;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Core.Services.EntityActionMenuProviders;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Droid.Views.Fragments.Dialogs;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    [Android.Runtime.Register("pohoda.droid.views.fragments.documents.DocumentHeaderChildFragmentBase")]
    public abstract class DocumentHeaderChildFragmentBase<TDocument, TDocumentItem, TDocumentHeaderViewModel,
        TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
        : EntityEditableChildTabFragmentBase<TDocument, TDocumentHeaderViewModel, TDocumentViewModel,
            NavigationParentItemDetail>
        where TDocument : Document<TDocumentItem>, new()
        where TDocumentItem : DocumentItem, new()
        where TDocumentHeaderViewModel : DocumentHeaderChildViewModelBase<TDocument,
        TDocumentItem,
        TDocumentViewModel,
        TNumericalSeries,
        TDocumentFactory,
        TDocumentItemViewModel>
        where TDocumentViewModel : DocumentViewModelBase<TDocument,
        TDocumentItem,
        TDocumentViewModel,
        TNumericalSeries,
        TDocumentFactory,
        TDocumentItemViewModel>
        where TNumericalSeries : NumericalSeriesBase, new()
        where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
        where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
    {
        /// <summary>
        /// Null when the inflated layout has no view with this id; every use below checks for that.
        /// </summary>
        private MultiLineTextView currencyExchangeRateTextView;

        protected override int LayoutId => Resource.Layout.document_header_child_fragment;

        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            currencyExchangeRateTextView = view.FindViewById<MultiLineTextView>(Resource.Id.currencyExchangeRateTextView);
            // Filters what is typed into the rate; the null-conditional call skips this when the
            // view is absent.
            currencyExchangeRateTextView?.AddFilters(InputHelper.InputFilter);
        }

        private void CurrencyExchangeRateTextViewFocusChange(object sender, View.FocusChangeEventArgs e)
        {
            // Only the change to losing focus hides the keyboard; gaining focus leaves it as the
            // system shows it.
            if (!e.HasFocus)
            {
                ActionHelper.HideKeyboardFrom(Activity);
            }
        }

        protected override void AddEventHandlers()
        {
            base.AddEventHandlers();

            if (currencyExchangeRateTextView != null)
            {
                // Subscribes only if AdditionalViewCreation found the view, so each attach has the
                // matching detach in RemoveEventHandlers.
                currencyExchangeRateTextView.FocusChange += CurrencyExchangeRateTextViewFocusChange;
            }

        }

        protected override void RemoveEventHandlers()
        {
            base.RemoveEventHandlers();

            if (currencyExchangeRateTextView != null)
            {
                currencyExchangeRateTextView.FocusChange -= CurrencyExchangeRateTextViewFocusChange;
            }
        }
    }
}
