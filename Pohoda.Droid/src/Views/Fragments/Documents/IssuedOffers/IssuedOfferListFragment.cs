/*
 * Issued offer list screen on the generic document list, shown in the root activity's
 * content_frame container.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssuedOffers;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Android.Runtime;

[MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.issuedoffers.IssuedOfferListFragment")]
public class IssuedOfferListFragment : DocumentListFragment<Core.DataModels.Documents.IssuedOffer, Core.DataModels.DocumentItems.IssuedOfferItem, IssuedOfferListViewModel, Core.Filters.AgendaFilterModels.IssuedOfferAgendaFilterModel>
{
    /// <summary>
    /// Overrides the base flag to true, so the base list treats this list as filterable.
    /// </summary>
    protected override bool IsFilterable => true;
}
