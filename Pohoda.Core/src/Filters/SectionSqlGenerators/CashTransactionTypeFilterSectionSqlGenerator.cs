/*
 * Restricts cash transactions to receipts or to issues by comparing the TransactionType column
 * with the enum value cast to int. Setting both flags or neither flag yields no fragment, so no
 * type condition is added.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class CashTransactionTypeFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<CashTransactionTypeFilterSectionModel>, CashTransactionTypeFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<CashTransactionTypeFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateCashTransactionTypeWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateCashTransactionTypeWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<CashTransactionTypeFilterSectionModel> generatorParams)
        {
            // Selecting both types, or neither, would not narrow the results, so the iterator
            // stops without yielding anything.
            if ((generatorParams.FilterSectionModel.IsReceipt && generatorParams.FilterSectionModel.IsIssue) || (!generatorParams.FilterSectionModel.IsReceipt && !generatorParams.FilterSectionModel.IsIssue))
            {
                yield break;
            }

            if (generatorParams.FilterSectionModel.IsReceipt)
            {
                // Because of the guard, only one of the two yields is reached in each call.
                yield return CreateCashTransactionTypeWhereSqlOrPart(generatorParams.EntityTableInfo, TransactionTypeEnum.Receipt, "Receipt");
            }

            if (generatorParams.FilterSectionModel.IsIssue)
            {
                yield return CreateCashTransactionTypeWhereSqlOrPart(generatorParams.EntityTableInfo, TransactionTypeEnum.Issue, "Issue");
            }
        }

        /// <summary>
        /// This turns one TransactionTypeEnum value into a TransactionType = value condition. The
        /// value is bound under paramName, which is Receipt or Issue.
        /// </summary>
        private SqlFragment CreateCashTransactionTypeWhereSqlOrPart(FilterQueryTableInfo tableInfo, TransactionTypeEnum type, string paramName)
        {
            return CreateConditionThat().Column(tableInfo, "TransactionType").Equal().ValueAsExpr<int>(() => (int)type, paramName).Apply();
        }
    }
}
