/*
 * Abstract base that turns a document agenda filter model into SQL pieces for two queries. The
 * list query takes its columns from the sealed GetSelectSqlPartColumns, which delegates to the
 * overridable GetDocumentSqlSelectPartColumns. The summary query builds the same filtered result
 * with summary columns and then rewrites it: joins become a LEFT JOIN to the item table, paging
 * and ordering are dropped, and rows are grouped by document Guid. Before each section runs, its
 * params receive the item table info, the current item-join flag and the total-price column name.
 * Subclasses must supply the item table and may change the columns, the total-price column, the
 * VAT expression and the joins.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.DatabaseServices;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class DocumentAgendaFilterSqlGeneratorBase
        <TDocument, TFilterSectionParams, TDocumentAgendaFilterModel, TAgendaFilterSqlGeneratorResult>
        : AgendaFilterSqlGeneratorBase<TDocument, TFilterSectionParams, TDocumentAgendaFilterModel,
                TAgendaFilterSqlGeneratorResult>, IDocumentAgendaFilterSqlGenerator<TDocumentAgendaFilterModel>
        where TDocument : IDocument
        where TFilterSectionParams : IDocumentFilterSectionSqlGeneratorParams
        where TDocumentAgendaFilterModel : DocumentAgendaFilterModel
        where TAgendaFilterSqlGeneratorResult : DocumentAgendaFilterSqlGeneratorResult, new()
    {
        /// <summary>
        /// This can be called several times per query: by the summary rewrite, by the summary
        /// column list, and once per applied section.
        /// </summary>
        protected abstract FilterQueryTableInfo GetDocumentItemTableInfo();

        /// <summary>
        /// Both entry points share CreateSqlGeneratorResultForModel, so the summary covers the same
        /// filtered documents as the list. Only the column delegate and the later summary rewrite
        /// differ.
        /// </summary>
        public AgendaFilterSqlQueryResult GenerateDocumentSummaryQuerySql(TDocumentAgendaFilterModel model)
        {
            var result = CreateSqlGeneratorResultForModel(model, GetSelectSqlPartColumnsForDocumentSummary);
            return GetAgendaFilterSqlQueryResult(CreateSqlGeneratorResultForSummaryModel(result));
        }

        /// <summary>
        /// Seven common sections are applied in this fixed order. Subclass overrides call this
        /// first and then add their own sections to the same instance.
        /// </summary>
        protected override TAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(TDocumentAgendaFilterModel model,
            Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var agendaFilterSqlGeneratorResult = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            ApplyFilterSection(model.SearchedTextFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.DocumentCenterAndActivityFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.AmountFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.IssueDateFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.SynchronizationStatusFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.BusinessPartnerSearchedTextFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.DocumentNumberFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            return agendaFilterSqlGeneratorResult;
        }

        /// <summary>
        /// Mutates and returns the same instance. The join list is replaced outright, so any joins
        /// collected while sections were applied are dropped in favour of
        /// CreateJoinStatementsForSummaryModel. Clearing paging and ordering makes every matching
        /// document count. Grouping by Guid folds the joined item rows into one row per document
        /// for the SUM columns.
        /// </summary>
        protected virtual TAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForSummaryModel(TAgendaFilterSqlGeneratorResult result)
        {
            var entityTableInfo = GetEntityTableInfo();
            var documentItemTableInfo = GetDocumentItemTableInfo();

            result.JoinSqlPartList =
                new List<string>(CreateJoinStatementsForSummaryModel(entityTableInfo, documentItemTableInfo));
            result.TakeSkipSqlPart = string.Empty;
            result.OrderBySqlPart = string.Empty;
            result.GroupBySqlPartList = new List<string> { $"{entityTableInfo.TableAlias}.Guid" };
            result.IsGroupByEntityIdGenerated = true;
            result.IsJoinToDocumentItemGenerated = true;
            return result;
        }

        protected virtual IEnumerable<string> CreateJoinStatementsForSummaryModel(FilterQueryTableInfo tableInfo, FilterQueryTableInfo documentItemInfo)
        {
            // A LEFT JOIN keeps documents that have no items. Item rows are matched through
            // MasterGuid to the document Guid.
            yield return
                $"LEFT JOIN {documentItemInfo.TableName} AS {documentItemInfo.TableAlias} ON ({tableInfo.TableAlias}.Guid={documentItemInfo.TableAlias}.MasterGuid)";
        }

        /// <summary>
        /// The join flag is copied from the result as it stands when this section is prepared. The
        /// section can therefore tell whether the item join already exists in the query.
        /// </summary>
        protected override void InitializeAgendaFilterParams<TFilterSectionModel>(TFilterSectionParams filterParams,
            TFilterSectionModel filterSectionModel, TAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
        {
            base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);
            filterParams.DocumentItemTableInfo = GetDocumentItemTableInfo();
            filterParams.IsJoinToDocumentItemGenerated = agendaFilterSqlGeneratorResult.IsJoinToDocumentItemGenerated;
            filterParams.TotalPricePropertyName = GetTotalPricePropertyName();
        }

        /// <summary>
        /// The default total column. Subclasses that return a foreign-currency total change both
        /// the last list column and what every section receives as TotalPricePropertyName.
        /// </summary>
        protected virtual string GetTotalPricePropertyName()
        {
            return nameof(Document<>.TotalPriceWithVAT);
        }

        /// <summary>
        /// Sealed, so subclasses can change list columns only through
        /// GetDocumentSqlSelectPartColumns, which receives the entity table info.
        /// </summary>
        protected sealed override IEnumerable<string> GetSelectSqlPartColumns()
        {
            return GetDocumentSqlSelectPartColumns(GetEntityTableInfo());
        }

        /// <summary>
        /// Wrapped in a parameterless method to match the Func delegate that
        /// CreateSqlGeneratorResultForModel expects.
        /// </summary>
        private IEnumerable<string> GetSelectSqlPartColumnsForDocumentSummary()
        {
            return GetSelectSqlPartColumnsForSummary(GetEntityTableInfo(), GetDocumentItemTableInfo());
        }

        /// <summary>
        /// Each name is qualified with the alias. With the issue slip alias "iss", for example, the
        /// first column becomes "iss.Guid". Twelve columns are yielded, the last one chosen by
        /// GetTotalPricePropertyName.
        /// </summary>
        protected virtual IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.Guid));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.DocumentNumber));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.Date));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.PhSyncDate));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.SyncStatus));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.Name));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.CompanyName));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.CreatedDate));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.SyncDate));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.ServerModifiedDate));
            yield return tableInfo.GetColumnWithAlias(nameof(Document<>.ModifiedDate));
            yield return tableInfo.GetColumnWithAlias(GetTotalPricePropertyName());
        }

        /// <summary>
        /// Mixes plain header columns with a SUM over item rows. This only works with the
        /// per-document GROUP BY set in CreateSqlGeneratorResultForSummaryModel.
        /// </summary>
        protected virtual IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            yield return $" {tableInfo.TableAlias}.TotalPriceWithVAT AS TotalPrice ";
            yield return GetSelectSqlPartTotalVatForSummary(tableInfo, documentItemTableInfo);

            yield return $" {tableInfo.TableAlias}.TotalPriceInForeignCurrency AS TotalPriceInForeignCurrency ";
            yield return $" SUM({documentItemTableInfo.TableAlias}.PriceVatInForeignCurrency) AS TotalPriceVatInForeignCurrency ";
        }

        /// <summary>
        /// The model is ignored. Newest date comes first, and document number breaks ties within a
        /// date. The summary rewrite blanks this part.
        /// </summary>
        protected override string GenerateOrderBySqlPart(TDocumentAgendaFilterModel model)
        {
            var entityTableInfo = GetEntityTableInfo();
            return
                $" ORDER BY {entityTableInfo.TableAlias}.Date DESC, {entityTableInfo.TableAlias}.DocumentNumber DESC";
        }

        /// <summary>
        /// Sums the three VAT rate columns of the document header. For example, 210 + 100 + 0 gives
        /// a TotalVat of 310.
        /// </summary>
        protected virtual string GetSelectSqlPartTotalVatForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            return
                $" ({tableInfo.TableAlias}.PriceHighVAT + {tableInfo.TableAlias}.PriceLowVAT + {tableInfo.TableAlias}.PriceThirdVAT) AS TotalVat ";
        }
    }
}
