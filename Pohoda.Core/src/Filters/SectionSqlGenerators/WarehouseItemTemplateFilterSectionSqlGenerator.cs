/*
 * Warehouse filter for item templates: all warehouse logic comes from
 * WarehouseFilterSectionSqlGeneratorBase, and the equality conditions target the params' entity
 * table.
 */
using System;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class WarehouseItemTemplateFilterSectionSqlGenerator : WarehouseFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<WarehouseItemTemplateFilterSectionModel>, WarehouseItemTemplateFilterSectionModel>
    {
        /// <summary>
        /// Evaluated each time the base builds one of its equality conditions.
        /// </summary>
        protected override Func<FilterSectionSqlGeneratorParams<WarehouseItemTemplateFilterSectionModel>, FilterQueryTableInfo> TableInfoFunc => x => x.EntityTableInfo;
    }
}
