/*
 * Builds the WHERE fragment that keeps business partners whose company name, IC, street or full
 * address is shared with another row of the same table. Each selected flag on the section model
 * yields one fragment from a lazy iterator. GenerateWhereSqlPart joins them with AND, so selecting
 * two flags demands both kinds of duplicate. The fragments are raw SQL strings with IN subqueries,
 * built by GetHavingCondition from the entity table's alias and name.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerDuplicateRecordFilterSectionSqlGenerator: FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerDuplicateRecordFilterSectionModel>, BusinessPartnerDuplicateRecordFilterSectionModel, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerDuplicateRecordFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // With no flag selected, the iterator yields nothing, and the empty sequence goes to
            // CreateAndStatement as is.
            return BasicSqlGenerator.CreateAndStatement(CreateBusinessPartnerDuplicateRecordAndStatementCondition(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateBusinessPartnerDuplicateRecordAndStatementCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerDuplicateRecordFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsCompanyDuplicate)
            {
                yield return GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.CompanyName, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsIdentificationNumberDuplicate)
            {
                yield return GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.IC, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsStreetDuplicate)
            {
                yield return GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.Street, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
            }

            // Street, ZIP and City must be filled in, and another partner must have the same three
            // together: a partner sharing only the street with one partner and the city with others
            // has a unique address.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.IsAddressDuplicate)
            {
                // Each single-column test also requires that column to be filled, so an empty
                // street, ZIP or city excludes the partner whatever the combined test says.
                var streetCondition = GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.Street, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
                var zipCondition = GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.ZIP, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
                var cityCondition = GetHavingCondition(GeneratorConstants.BusinessPartnerTable.Columns.City, filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias, filterSectionSqlGeneratorParams.EntityTableInfo.TableName);
                var alias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;
                // The same column list serves as both the SELECT list and the GROUP BY list, so
                // the subquery returns each street, ZIP and city triple held by more than one row.
                var addressColumns = $"{GeneratorConstants.BusinessPartnerTable.Columns.Street}, {GeneratorConstants.BusinessPartnerTable.Columns.ZIP}, {GeneratorConstants.BusinessPartnerTable.Columns.City}";
                // A row-value IN compares the partner's three columns as one tuple against those
                // triples. A partner whose street, ZIP and city all equal another partner's
                // matches. One that shares only the street and ZIP with another partner does not.
                var sameAddressCondition = new SqlFragment($"({alias}.{GeneratorConstants.BusinessPartnerTable.Columns.Street}, {alias}.{GeneratorConstants.BusinessPartnerTable.Columns.ZIP}, {alias}.{GeneratorConstants.BusinessPartnerTable.Columns.City}) IN (SELECT {addressColumns} FROM {filterSectionSqlGeneratorParams.EntityTableInfo.TableName} GROUP BY {addressColumns} HAVING COUNT(*) > 1)");

                yield return BasicSqlGenerator.CreateAndStatement(new[]
                {
                    streetCondition,
                    zipCondition,
                    cityCondition,
                    sameAddressCondition
                });
            }
        }

        /// <summary>
        /// Builds a test that the column's value occurs in more than one row of the table and is
        /// neither NULL nor ''. COUNT of the column counts only non-null values, so NULL never
        /// forms a duplicate group. The column, alias and table name are inserted into the SQL as
        /// text, not as parameters.
        /// </summary>
        private SqlFragment GetHavingCondition(string column, string tableAlias, string tableName)
        {
            return new SqlFragment($"{tableAlias}.{column} IN (SELECT {column} FROM {tableName} GROUP BY {column} HAVING COUNT({column}) > 1) AND {tableAlias}.{column} IS NOT NULL AND {tableAlias}.{column} != ''");
        }
    }
}
