/*
 * Builds an AND of payment conditions on the entity table. The conditions are the total price
 * within AmountFrom and AmountTo, the currency when the entity type implements
 * IForeignCurrencyDocument, and the cash register. Values are supplied as lambdas over the section
 * model rather than as copied values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class CashTransactionPaymentFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<CashTransactionPaymentFilterSectionModel>, CashTransactionPaymentFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<CashTransactionPaymentFilterSectionModel> filterParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            // Every fragment from the iterator must hold at the same time.
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterParams));
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<CashTransactionPaymentFilterSectionModel> generatorParams)
        {
            // The column name comes from the params (TotalPricePropertyName), so each document
            // type can point at its own total price column.
            yield return CreateConditionThat().Column(generatorParams.EntityTableInfo, generatorParams.TotalPricePropertyName).InRange(() => generatorParams.FilterSectionModel.AmountFrom, () => generatorParams.FilterSectionModel.AmountTo).Apply();

            // The currency column is only used for entity types that implement
            // IForeignCurrencyDocument. Other types never get a CurrencyGuid condition.
            if (typeof(IForeignCurrencyDocument).IsAssignableFrom(generatorParams.EntityType))
            {
                // The condition is built with ApplyIfValueNotNull and a null parameter name.
                yield return CreateConditionThat().Column(generatorParams.EntityTableInfo, "CurrencyGuid").Equal().ValueAsExpr<Guid?>(() => generatorParams.FilterSectionModel.CurrencyGuid, null).ApplyIfValueNotNull();
            }

            yield return CreateConditionThat().Column(generatorParams.EntityTableInfo, "CashRegisterGuid").Equal().ValueAsExpr<Guid?>(() => generatorParams.FilterSectionModel.CashRegisterGuid, null).ApplyIfValueNotNull();
        }
    }
}
