/*
 * Extends document agenda filter SQL generation to documents that carry liquidations. For a normal
 * model it builds the base result, then applies the due-date section and then the payment section
 * to that same result. For a summary query it appends a LEFT JOIN to a liquidation subquery and
 * selects that subquery's totals, the latest date, the IsPaid flag and DateDue.
 * GetLiquidationTableInfo is the one source of the liquidation table name and alias, so the join,
 * the summary columns and the section parameters all refer to the same alias. The summary result
 * also marks the liquidation join as generated, and InitializeAgendaFilterParams passes that flag
 * on to each section generator.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<TDocument, TAgendaFilterParams, TDocumentAgendaFilterModel> : DocumentAgendaFilterSqlGeneratorBase<TDocument, TAgendaFilterParams, TDocumentAgendaFilterModel, DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>
        where TDocument : IDocument
        where TAgendaFilterParams : IDocumentWithLiquidationsFilterSectionSqlGeneratorParams
        where TDocumentAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
    {
        /// <summary>
        /// Supplies the liquidation table name and alias. The alias is reused as the inner table
        /// alias, as the derived-table alias and as the column prefix in the summary select, so it
        /// must match the alias of the joined subquery.
        /// </summary>
        protected abstract FilterQueryTableInfo GetLiquidationTableInfo();

        /// <summary>
        /// The base result is built first, and both liquidation-related sections are then applied
        /// to that same object in a fixed order: due date first, then payment.
        /// </summary>
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(TDocumentAgendaFilterModel model, Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.DueDateFromToFilterSectionModel, result);
            ApplyFilterSection(model.PaymentFilterSectionModel, result);

            return result;
        }

        /// <summary>
        /// The flag is set unconditionally because the summary join statements in this class always
        /// append the liquidation subquery join.
        /// </summary>
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForSummaryModel(DocumentWithLiquidationsAgendaFilterSqlGeneratorResult result)
        {
            var sqlGeneratorResultForSummaryModel = base.CreateSqlGeneratorResultForSummaryModel(result);
            sqlGeneratorResultForSummaryModel.IsJoinToLiquidationGenerated = true;

            return sqlGeneratorResultForSummaryModel;
        }

        /// <summary>
        /// Base joins are emitted first and the liquidation join follows them. Because it is a LEFT
        /// JOIN, a document with no liquidation rows is still returned, and TotalPaid,
        /// TotalPaidInForeignCurrency and Date are NULL for it.
        /// </summary>
        protected override IEnumerable<string> CreateJoinStatementsForSummaryModel(FilterQueryTableInfo tableInfo, FilterQueryTableInfo documentItemInfo)
        {
            foreach (var sqlPart in base.CreateJoinStatementsForSummaryModel(tableInfo, documentItemInfo))
            {
                yield return sqlPart;
            }

            var payoffInfo = GetLiquidationTableInfo();
            
            // The subquery groups payments per invoice, so the outer join gives at most one row
            // per document. For example, payments of 100 and 50 on one invoice appear as TotalPaid
            // 150. Date is the latest payment date within each group.
            yield return
                "LEFT JOIN (SELECT " + payoffInfo.TableAlias + ".InvoiceGuid, " +
                "SUM (" + payoffInfo.TableAlias + ".Amount)  AS TotalPaid,  " +
                "SUM (" + payoffInfo.TableAlias + ".AmountInForeignCurrency) AS TotalPaidInForeignCurrency,  " +
                "MAX (" + payoffInfo.TableAlias + ".Date) AS Date  " +
                "FROM " + payoffInfo.TableName + " " + payoffInfo.TableAlias + "  " +
                "GROUP BY " + payoffInfo.TableAlias + ".InvoiceGuid) AS " + payoffInfo.TableAlias + "  " +
                "ON (" + tableInfo.TableAlias + ".Guid=" + payoffInfo.TableAlias + ".InvoiceGuid)";
        }

        /// <summary>
        /// The base initialisation runs first. The liquidation table info and the join flag are
        /// then copied in, so a section generator sees the same alias and knows whether the join
        /// already exists.
        /// </summary>
        protected override void InitializeAgendaFilterParams<TFilterSectionModel>(TAgendaFilterParams filterParams, TFilterSectionModel filterSectionModel,
            DocumentWithLiquidationsAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
        {
            base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);

            filterParams.LiquidationTableInfo = GetLiquidationTableInfo();
            filterParams.IsJoinToLiquidationGenerated = agendaFilterSqlGeneratorResult.IsJoinToLiquidationGenerated;
        }

        /// <summary>
        /// Appends DemandForPaymentGuid after every base column.
        /// </summary>
        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var sqlPart in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return sqlPart;
            }

            yield return tableInfo.GetColumnWithAlias("DemandForPaymentGuid");
        }

        /// <summary>
        /// These columns read from the subquery alias, so they work only together with the join
        /// added in CreateJoinStatementsForSummaryModel.
        /// </summary>
        protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            foreach (var sqlPart in base.GetSelectSqlPartColumnsForSummary(tableInfo, documentItemTableInfo))
            {
                yield return sqlPart;
            }

            var payOffInfoForSummary = GetLiquidationTableInfo();

            yield return
                " " + payOffInfoForSummary.TableAlias + ".TotalPaid ";
            yield return
                " " + payOffInfoForSummary.TableAlias + ".TotalPaidInForeignCurrency ";
            yield return
                " " + payOffInfoForSummary.TableAlias + ".Date ";
            // The document column is exposed under the alias IsPaid, next to the aggregated
            // payment columns.
            yield return
                " " + tableInfo.TableAlias + ".Zaplacena AS IsPaid ";
            yield return tableInfo.GetColumnWithAlias("DateDue");
        }
    }
}
