/*
 * Placeholder section that carries a FilterAgendaType and always reports default and never empty,
 * whatever its state.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class ItemTemplateTransferDefaultFilterSectionModel : FilterSectionModelBase
    {
        public FilterAgendaTypeEnum FilterAgendaType { get; set; }

        public override bool IsDefault() => true;

        public override bool IsEmpty() => false;
    }
}
