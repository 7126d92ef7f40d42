/*
 * Builds an AND-joined WHERE fragment that limits documents by a total amount range and, for
 * foreign currency documents, by currency. The range is checked on the column whose name the
 * params supply in TotalPricePropertyName, so one generator serves documents whose totals are
 * stored in differently named columns. A CurrencyGuid equality is added only when the entity type
 * implements IForeignCurrencyDocument. That check looks at the type, not at the data.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class AmountFromToFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<AmountFromToFilterSectionModel>, AmountFromToFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<AmountFromToFilterSectionModel> filterParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterParams));
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<AmountFromToFilterSectionModel> generatorParams)
        {            
            // Both bounds are passed as lambdas to InRange against the column named by the params;
            // the lambdas read AmountFrom and AmountTo from the section model.
            yield return CreateConditionThat().Column(generatorParams.EntityTableInfo, generatorParams.TotalPricePropertyName).InRange(() => generatorParams.FilterSectionModel.AmountFrom, () => generatorParams.FilterSectionModel.AmountTo).Apply();

            // Tested on the entity type from the params, so document types without a currency
            // column never get a CurrencyGuid condition.
            if(typeof(IForeignCurrencyDocument).IsAssignableFrom(generatorParams.EntityType))
            {
                yield return CreateConditionThat().Column(generatorParams.EntityTableInfo, "CurrencyGuid").Equal().ValueAsExpr(() => generatorParams.FilterSectionModel.CurrencyGuid).ApplyIfValueNotNull();
            }
        }
    }
}
