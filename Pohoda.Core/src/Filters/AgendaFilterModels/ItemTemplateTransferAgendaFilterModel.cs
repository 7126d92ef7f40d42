/*
 * Item-template filter for transfers that adds stocked-item and other-options sections to the base
 * checks. It also carries a FilterAgendaType that identifies the agenda but is not part of either
 * check.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class ItemTemplateTransferAgendaFilterModel : ItemTemplateAgendaFilterModelBase
    {
        public StockedItemTemplateFilterSectionModel StockedItemTemplateFilterSectionModel { get; set; }

        public OtherOptionsFilterSectionModel OtherOptionsFilterSectionModel { get; set; }

        /// <summary>
        /// Changing this value leaves the computed status unchanged.
        /// </summary>
        public FilterAgendaTypeEnum FilterAgendaType { get; set; }

        protected override bool IsDefault()
        {
            return base.IsDefault()
                && StockedItemTemplateFilterSectionModel.IsDefault()
                && OtherOptionsFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return base.IsEmpty()
                && StockedItemTemplateFilterSectionModel.IsEmpty()
                && OtherOptionsFilterSectionModel.IsEmpty();
        }
    }
}
