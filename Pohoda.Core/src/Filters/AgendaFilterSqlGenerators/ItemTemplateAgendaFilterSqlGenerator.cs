/*
 * Builds the filter SQL parts for the item template agenda. It takes the result from the shared
 * item template base, where warehouse, text, name, type and amount sections are already applied.
 * It then applies five more sections to that same result object: sales, stock status, blocked
 * items, sales overview and registration numbers.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class ItemTemplateAgendaFilterSqlGenerator : ItemTemplateAgendaFilterSqlGeneratorBase<ItemTemplateAgendaFilterModel>
    {
        protected override AgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(ItemTemplateAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.SalesFilterSectionModel, result);
            ApplyFilterSection(model.StockStatusFilterSectionModel, result);
            ApplyFilterSection(model.BlockedItemTemplateFilterSectionModel, result);
            ApplyFilterSection(model.SalesOverviewFilterSectionModel, result);
            ApplyFilterSection(model.RegistrationNumberFilterSectionModel, result);

            return result;
        }
    }
}
