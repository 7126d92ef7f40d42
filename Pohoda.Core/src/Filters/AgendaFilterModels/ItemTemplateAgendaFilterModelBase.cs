/*
 * Common base for item-template filters, holding text-search, warehouse, name, text, type and
 * amount sections that are checked together. The warehouse section is also exposed through
 * IWarehouseNavigationSupportAgendaFilterModel, so warehouse navigation can reach it through one
 * interface type shared with the registration-number filters.
 */
using System.Runtime.Serialization;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;


namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public abstract class ItemTemplateAgendaFilterModelBase : AgendaFilterModelBase, IWarehouseNavigationSupportAgendaFilterModel
    {
        /// <summary>
        /// Each new instance gets an active search section. IgnoreDataMember keeps it out of
        /// serialization where the attribute is honored, and virtual lets a derived filter swap the
        /// section type.
        /// </summary>
        [IgnoreDataMember]
        public virtual ItemTemplateSearchedTextFilterSectionModel SearchedTextFilterSectionModel { get; set; } = new ItemTemplateSearchedTextFilterSectionModel { IsActive = true };

        public ItemTemplateNameFilterSectionModel ItemTemplateNameFilterSectionModel { get; set; }

        public TextFilterSectionModel TextFilterSectionModel { get; set; }

        public ItemTemplateTypeFilterSectionModel ItemTemplateTypeFilterSectionModel { get; set; }

        public AmountFilterSectionModel AmountFilterSectionModel { get; set; }

        /// <summary>
        /// This explicit implementation returns the concrete warehouse section as
        /// IWarehouseFilterSectionModel. The attribute keeps this second view of the same object
        /// out of serialization.
        /// </summary>
        [IgnoreDataMember]
        IWarehouseFilterSectionModel IWarehouseNavigationSupportAgendaFilterModel.WarehouseFilterSectionModel => WarehouseFilterSectionModel;
        
        public WarehouseItemTemplateFilterSectionModel WarehouseFilterSectionModel { get; set; }

        protected override bool IsDefault()
        {
            // The warehouse section takes part in both checks here.
            return SearchedTextFilterSectionModel.IsDefault()
                && WarehouseFilterSectionModel.IsDefault()
                && ItemTemplateNameFilterSectionModel.IsDefault()
                && TextFilterSectionModel.IsDefault()
                && ItemTemplateTypeFilterSectionModel.IsDefault()
                && AmountFilterSectionModel.IsDefault();
        }

        protected override bool IsEmpty()
        {
            return SearchedTextFilterSectionModel.IsEmpty()
                && WarehouseFilterSectionModel.IsEmpty()
                && ItemTemplateNameFilterSectionModel.IsEmpty()
                && TextFilterSectionModel.IsEmpty()
                && ItemTemplateTypeFilterSectionModel.IsEmpty()
                && AmountFilterSectionModel.IsEmpty();
        }
    }
}
