/*
 * Turns the customer/supplier choice into a WHERE fragment. Exactly one checked flag becomes an
 * "alias.IsCustomer = 1" or "alias.IsSupplier = 1" test on the entity table. The resulting
 * fragments are passed to CreateOrStatement.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class BusinessPartnerBusinessRelationFilterSectionSqlGenerator :
        FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel>,
            BusinessPartnerBusinessRelationFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
            AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel> filterSectionSqlGeneratorParams,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateBusinessPartnerBusinessRelationWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// When both flags are checked or both are unchecked, no fragment is yielded, so no
        /// relation condition is produced. When exactly one is checked, one fragment is yielded.
        /// For example, only IsSupplier with alias "p" gives "p.IsSupplier = 1 ". At most one
        /// fragment therefore ever reaches the OR.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerBusinessRelationWhereSqlParts(
            FilterSectionSqlGeneratorParams<BusinessPartnerBusinessRelationFilterSectionModel> generatorParams)
        {
            if ((generatorParams.FilterSectionModel.IsCustomer && generatorParams.FilterSectionModel.IsSupplier) ||
                (!generatorParams.FilterSectionModel.IsCustomer && !generatorParams.FilterSectionModel.IsSupplier))
            {
                yield break;
            }

            if (generatorParams.FilterSectionModel.IsCustomer)
            {
                string sqlPart = generatorParams.EntityTableInfo.TableAlias + ".IsCustomer = 1 ";
                yield return new SqlFragment(sqlPart);
            }

            if (generatorParams.FilterSectionModel.IsSupplier)
            {
                string sqlPart = generatorParams.EntityTableInfo.TableAlias + ".IsSupplier = 1 ";
                yield return new SqlFragment(sqlPart);
            }
        }
    }
}
