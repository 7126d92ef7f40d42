/*
 * Generates filter SQL for received orders on top of the document generator base. After the base
 * sections it applies the order date range and order status sections. It names the received order
 * item table and the foreign-currency total for the base logic. Its select extends the base
 * document columns with status, currency and the order's date range.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class ReceivedOrderAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<ReceivedOrder, IDocumentFilterSectionSqlGeneratorParams, ReceivedOrderAgendaFilterModel, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override DocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(ReceivedOrderAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.OrderDateFromToFilterSectionModel, result);
            ApplyFilterSection(model.OrderStatusFilterSectionModel, result);

            return result;
        }

        protected override IDocumentFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // The table name comes from the SQLite-net mapping of ReceivedOrderItem on the
            // connection resolved from the container. The cast throws an InvalidCastException if
            // that connection is not a SQLiteConnection.
            return new FilterQueryTableInfo(((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection).GetMapping<ReceivedOrderItem>().TableName);
        }

        protected override string GetTotalPricePropertyName()
        {
            return "TotalPriceInForeignCurrency";
        }

        /// <summary>
        /// This is an iterator, so nothing runs, including the base call, until the sequence is
        /// enumerated.
        /// </summary>
        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias("OrderStatus");
            yield return tableInfo.GetColumnWithAlias("CurrencyGuid");
            yield return tableInfo.GetColumnWithAlias("DateFrom");
            yield return tableInfo.GetColumnWithAlias("DateTo");
        }
    }
}
