/*
 * Warehouse filter for registration numbers, reusing WarehouseFilterSectionSqlGeneratorBase
 * entirely.
 */
using System;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class WarehouseRegistrationNumberFilterSectionSqlGenerator : WarehouseFilterSectionSqlGeneratorBase<
        RegistrationNumberTransferSectionSqlGeneratorParams<WarehouseRegistrationNumberFilterSectionModel>,
        WarehouseRegistrationNumberFilterSectionModel>
    {
        /// <summary>
        /// Reads ItemTemplateTableInfo rather than EntityTableInfo, so the warehouse equality
        /// conditions apply to the item template table of these params.
        /// </summary>
        protected override Func<RegistrationNumberTransferSectionSqlGeneratorParams<WarehouseRegistrationNumberFilterSectionModel>, FilterQueryTableInfo> TableInfoFunc => x => x.ItemTemplateTableInfo;
    }
}
