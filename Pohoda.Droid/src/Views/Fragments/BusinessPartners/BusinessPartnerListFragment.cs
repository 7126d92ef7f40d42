/*
 * Shows the filterable business partner list inside the root view model's activity. It swaps into
 * that activity's content frame and supplies its own layout and menu. Filtering is switched on,
 * using the partner agenda filter model as the filter state.
 */
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.BusinessPartners;

namespace Pohoda.Droid.Views.Fragments.BusinessPartners
{
    [MvxFragmentPresentation(
        ActivityHostViewModelType = typeof(RootViewModel),
        FragmentContentId = Resource.Id.content_frame)]
    [Register("pohoda.droid.views.fragments.businesspartners.BusinessPartnerListFragment")]
    public class BusinessPartnerListFragment
        : FilterableListFragment<BusinessPartner, BusinessPartnerListViewModel, BusinessPartnerAgendaFilterModel>
    {
        /// <summary>
        /// The base class inflates this menu resource for the list's options menu.
        /// </summary>
        protected override int GetMenuResource()
        {
            return Resource.Menu.fragment_business_partner_list;
        }

        /// <summary>
        /// The layout resource used for the list screen itself.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_business_partner_list;

        /// <summary>
        /// Always true here, so the base list fragment enables its filter support for this agenda.
        /// </summary>
        protected override bool IsFilterable => true;
    }
}
