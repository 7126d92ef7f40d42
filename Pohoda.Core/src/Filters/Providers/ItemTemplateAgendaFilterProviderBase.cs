/*
 * Supplies the default filter sections shared by item template agendas, for any model derived from
 * ItemTemplateAgendaFilterModelBase. CreateDefaultFilter calls AgendaFilterProviderBase first,
 * then adds warehouse, name, text, item template type and amount sections, each only if it is
 * still null. Derived providers call it and then add their own sections on the model it returns.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;

namespace Pohoda.Core.Filters.Providers
{
    public abstract class ItemTemplateAgendaFilterProviderBase<TItemTemplateAgendaFilterModel> : AgendaFilterProviderBase<TItemTemplateAgendaFilterModel> 
        where TItemTemplateAgendaFilterModel : ItemTemplateAgendaFilterModelBase, new()
    {
        #region [PROTECTED]

        /// <summary>
        /// Passes Unknown to the base rather than agendaType, so the sections filled in here do not
        /// vary with the agenda type.
        /// </summary>
        protected override TItemTemplateAgendaFilterModel CreateDefaultFilter(TItemTemplateAgendaFilterModel filter, FilterAgendaTypeEnum agendaType = FilterAgendaTypeEnum.Unknown)
        {
            var newFilter = base.CreateDefaultFilter(filter, FilterAgendaTypeEnum.Unknown);
            if (newFilter.WarehouseFilterSectionModel is null)
            {
                newFilter.WarehouseFilterSectionModel = new WarehouseItemTemplateFilterSectionModel()
                {
                    IsActive = true,
                };
            }

            // The name section starts active and, with empty name and text, has searching by code,
            // EAN and PLU switched on.
            if (newFilter.ItemTemplateNameFilterSectionModel is null)
            {
                newFilter.ItemTemplateNameFilterSectionModel = new ItemTemplateNameFilterSectionModel()
                {
                    IsActive = true,
                    Name = string.Empty,
                    Text = string.Empty,
                    ShouldSearchInCode = true,
                    ShouldSearchInEan = true,
                    ShouldSearchInPlu = true
                };
            }

            if (newFilter.TextFilterSectionModel is null)
            {
                newFilter.TextFilterSectionModel = new TextFilterSectionModel()
                {
                    IsActive = false,
                    Text = string.Empty,
                    Note = string.Empty
                };
            }

            // All six item template kinds are ticked, yet the section starts inactive.
            if (newFilter.ItemTemplateTypeFilterSectionModel is null)
            {
                newFilter.ItemTemplateTypeFilterSectionModel = new ItemTemplateTypeFilterSectionModel()
                {
                    IsActive = false,
                    IsCard = true,
                    IsText = true,
                    IsService = true,
                    IsComplete = true,
                    IsProduct = true,
                    IsSuite = true
                };
            }

            // Amount starts active with both bounds null, so no range is set.
            if (newFilter.AmountFilterSectionModel is null)
            {
                newFilter.AmountFilterSectionModel = new AmountFilterSectionModel()
                {
                    IsActive = true,
                    AmountFrom = null,
                    AmountTo = null
                };
            }

            return newFilter;
        }

        #endregion [PROTECTED]
    }
}
