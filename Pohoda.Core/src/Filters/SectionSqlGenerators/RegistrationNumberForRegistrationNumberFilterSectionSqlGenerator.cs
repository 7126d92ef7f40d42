/*
 * Variant for queries whose rows come from RegistrationNumber. It points the entity table at
 * ItemTemplate's mapped table name with no alias. It then emits the LIKE directly against rn.Name,
 * ANDed with the type condition, instead of the subquery used by the base shape.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class RegistrationNumberForRegistrationNumberFilterSectionSqlGenerator : RegistrationNumberFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<RegistrationNumberForRegistrationNumberFilterSectionModel>, RegistrationNumberForRegistrationNumberFilterSectionModel>
    {
        protected override void SetEntityTableInfoIfNeeded(FilterSectionSqlGeneratorParams<RegistrationNumberForRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            base.SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);

            // The table name is read from the SQLite-net mapping of the ItemTemplate type.
            string tableName = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping(typeof(ItemTemplate)).TableName;
            filterSectionSqlGeneratorParams.EntityTableInfo = new FilterQueryTableInfo(tableName, null);
        }

        protected override string PrepareSqlStringForSqlFragment(string tableAlias, string registrationNumberAlias, string likeSqlFragment, string sqlSerialNumberOrBatch)
        {
            // The tableAlias argument is not used in this shape.
            return $"({registrationNumberAlias}.Name LIKE {likeSqlFragment}) AND ({sqlSerialNumberOrBatch})";
        }
    }
}
