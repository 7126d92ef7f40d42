/*
 * Amount range filter whose columns always refer to the ItemTemplate table. It overrides the table
 * info hook to replace the params' EntityTableInfo with one built from the table name that the
 * SQLite connection maps to ItemTemplate. The replacement happens only when at least one amount
 * bound is set, just before the base class builds its conditions.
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
    public class AmountForRegistrationNumberFilterSectionSqlGenerator : AmountFilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<AmountForRegistrationNumberFilterSectionModel>, AmountForRegistrationNumberFilterSectionModel>
    {
        protected override void SetEntityTableInfoIfNeeded(FilterSectionSqlGeneratorParams<AmountForRegistrationNumberFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            base.SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);
            
            // The table name is read from the SQLite mapping rather than written out, so it
            // follows however ItemTemplate is mapped.
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<ItemTemplate>().TableName;
            filterSectionSqlGeneratorParams.EntityTableInfo = new FilterQueryTableInfo(tableName);
        }
    }
}
