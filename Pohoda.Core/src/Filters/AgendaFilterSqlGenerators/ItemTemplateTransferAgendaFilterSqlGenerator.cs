/*
 * Builds the filter SQL parts for the item template transfer agenda by extending the item template
 * base result with three more sections. The first of these is a default section built here rather
 * than taken from the model, and it carries only the model's agenda type.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class ItemTemplateTransferAgendaFilterSqlGenerator : ItemTemplateAgendaFilterSqlGeneratorBase<ItemTemplateTransferAgendaFilterModel>
    {
        protected override AgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(ItemTemplateTransferAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            // Created fresh on each call and applied before the stocked and other-options
            // sections.
            var itemTemplateTransferDefaultFilterSectionModel = new ItemTemplateTransferDefaultFilterSectionModel
            {
                FilterAgendaType = model.FilterAgendaType
            };

            ApplyFilterSection(itemTemplateTransferDefaultFilterSectionModel, result);
            ApplyFilterSection(model.StockedItemTemplateFilterSectionModel, result);
            ApplyFilterSection(model.OtherOptionsFilterSectionModel, result);

            return result;
        }
    }
}
