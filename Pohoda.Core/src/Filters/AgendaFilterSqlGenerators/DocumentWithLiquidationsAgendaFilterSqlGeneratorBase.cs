/*
 * Extends the document generator for documents that carry liquidation records. Filtering adds
 * due-date and payment sections after the common ones. Each section's params also receive the
 * liquidation table info and a liquidation-join flag. The summary adds a LEFT JOIN to a subquery
 * that sums liquidations per invoice, and it selects the paid totals, last payment date, paid flag
 * and due date. Subclasses supply the liquidation table through GetLiquidationTableInfo.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<TDocument, TFilterSectionParams,
            TDocumentAgendaFilterModel, TDocumentAgendaFilterSqlGeneratorResult>
        : DocumentAgendaFilterSqlGeneratorBase<TDocument, TFilterSectionParams, TDocumentAgendaFilterModel,
            TDocumentAgendaFilterSqlGeneratorResult>
        where TDocument : IDocument
        where TFilterSectionParams : IDocumentWithLiquidationsFilterSectionSqlGeneratorParams
        where TDocumentAgendaFilterModel : DocumentWithLiquidationAgendaFilterModel
        where TDocumentAgendaFilterSqlGeneratorResult : DocumentWithLiquidationsAgendaFilterSqlGeneratorResult, new()
    {
        /// <summary>
        /// Its alias is reused as the alias of the aggregated subquery in the summary join, so
        /// summary columns refer to it the same way.
        /// </summary>
        protected abstract FilterQueryTableInfo GetLiquidationTableInfo();

        /// <summary>
        /// Due date and payment are applied after the seven common sections, on the same result.
        /// </summary>
        protected override TDocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(TDocumentAgendaFilterModel model,
            Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var agendaFilterSqlGeneratorResult = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            ApplyFilterSection(model.DueDateFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.PaymentFilterSectionModel, agendaFilterSqlGeneratorResult);
            return agendaFilterSqlGeneratorResult;
        }

        /// <summary>
        /// The base rewrite already calls the overridden CreateJoinStatementsForSummaryModel, so
        /// the liquidation join is in the list by now. Only its flag is set here.
        /// </summary>
        protected override TDocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForSummaryModel(TDocumentAgendaFilterSqlGeneratorResult result)
        {
            var modifiedResult = base.CreateSqlGeneratorResultForSummaryModel(result);
            modifiedResult.IsJoinToLiquidationGenerated = true;
            return modifiedResult;
        }

        protected override IEnumerable<string> CreateJoinStatementsForSummaryModel(FilterQueryTableInfo tableInfo, FilterQueryTableInfo documentItemInfo)
        {
            foreach (var joinStatement in base.CreateJoinStatementsForSummaryModel(tableInfo, documentItemInfo))
            {
                yield return joinStatement;
            }

            var liquidationTableInfo = GetLiquidationTableInfo();
            // Liquidations are grouped by InvoiceGuid before joining, so each document meets at
            // most one liquidation row and the SUM over item rows is not multiplied. Example: a
            // document with three items and payments of 100 and 50 joins one row with TotalPaid
            // 150 and Date set to the later payment date. A document with no payments gets NULLs.
            yield return
                $"LEFT JOIN (SELECT {liquidationTableInfo.TableAlias}.InvoiceGuid, SUM ({liquidationTableInfo.TableAlias}.Amount)  AS TotalPaid,  SUM ({liquidationTableInfo.TableAlias}.AmountInForeignCurrency) AS TotalPaidInForeignCurrency,  MAX ({liquidationTableInfo.TableAlias}.Date) AS Date  FROM {liquidationTableInfo.TableName} {liquidationTableInfo.TableAlias}  GROUP BY {liquidationTableInfo.TableAlias}.InvoiceGuid) AS {liquidationTableInfo.TableAlias}  ON ({tableInfo.TableAlias}.Guid={liquidationTableInfo.TableAlias}.InvoiceGuid)";
        }

        protected override void InitializeAgendaFilterParams<TFilterSectionModel>(TFilterSectionParams filterParams,
            TFilterSectionModel filterSectionModel, TDocumentAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
        {
            // The liquidation flag is read from the result at the time each section is prepared,
            // like the item-join flag in the base.
            base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);
            filterParams.LiquidationTableInfo = GetLiquidationTableInfo();
            filterParams.IsJoinToLiquidationGenerated = agendaFilterSqlGeneratorResult.IsJoinToLiquidationGenerated;
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }
        }

        /// <summary>
        /// Adds the liquidation subquery columns after the base summary columns, plus the header
        /// paid flag, aliased IsPaid, and the due date.
        /// </summary>
        protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            foreach (var column in base.GetSelectSqlPartColumnsForSummary(tableInfo, documentItemTableInfo))
            {
                yield return column;
            }

            var liquidationTableInfo = GetLiquidationTableInfo();
            yield return $" {liquidationTableInfo.TableAlias}.TotalPaid ";
            yield return $" {liquidationTableInfo.TableAlias}.TotalPaidInForeignCurrency ";
            // This is the MAX of liquidation dates from the subquery, not the document date. It
            // carries no AS alias.
            yield return $" {liquidationTableInfo.TableAlias}.Date ";
            yield return $" {tableInfo.TableAlias}.Zaplacena AS IsPaid ";
            yield return tableInfo.GetColumnWithAlias(nameof(IDocumentWithLiquidations.DateDue));
        }
    }
}
