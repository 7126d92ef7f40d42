/*
 * Full item-template filter. It adds sales, stock-status, blocked-item, sales-overview and
 * registration-number sections to the shared item-template base and appends them to its checks.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class ItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase
    {
        public SalesFilterSectionModel SalesFilterSectionModel { get; set; }

        public StockStatusFilterSectionModel StockStatusFilterSectionModel { get; set; }

        public BlockedItemTemplateFilterSectionModel BlockedItemTemplateFilterSectionModel { get; set; }

        public SalesOverviewFilterSectionModel SalesOverviewFilterSectionModel { get; set; }

        public RegistrationNumberFilterSectionModel RegistrationNumberFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            // The base terms come first, so the search, warehouse, name, text, type and amount
            // sections are tested before these five. All eleven sections must be default for the
            // Default status.
            return base.IsDefault()
                && SalesFilterSectionModel.IsDefault()
                && StockStatusFilterSectionModel.IsDefault()
                && BlockedItemTemplateFilterSectionModel.IsDefault()
                && SalesOverviewFilterSectionModel.IsDefault()
                && RegistrationNumberFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            // Mirrors IsDefault over the same eleven sections. One non-empty section among them
            // rules out the None status.
            return base.IsEmpty()
                && SalesFilterSectionModel.IsEmpty()
                && StockStatusFilterSectionModel.IsEmpty()
                && BlockedItemTemplateFilterSectionModel.IsEmpty()
                && SalesOverviewFilterSectionModel.IsEmpty()
                && RegistrationNumberFilterSectionModel.IsEmpty();
        }
    }
}
