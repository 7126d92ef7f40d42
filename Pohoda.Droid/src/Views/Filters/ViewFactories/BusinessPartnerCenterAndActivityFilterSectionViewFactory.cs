/*
 * Supplies only the layout resource for the business partner center-and-activity section; all view
 * setup comes from the generic base, typed by the view model and section model.
 */
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionViewModels;

namespace Pohoda.Droid.Views.Filters.ViewFactories
{
    public class BusinessPartnerCenterAndActivityFilterSectionViewFactory :
        CenterAndActivityFilterSectionViewFactoryBase<BusinessPartnerCenterAndActivityFilterSectionViewModel,
            BusinessPartnerCenterAndActivityFilterSectionModel>
    {
        protected override int SectionViewId => Resource.Layout.view_business_partner_center_and_activity_section;
    }
}
