/*
 * Generates filter SQL for received invoices on top of the generator base for documents with
 * liquidations. After the base sections it applies the deduction-or-delivery date section. It
 * supplies the invoice item and liquidation table names, looked up through the table name provider
 * resolved from the MvvmCross container. Its select adds payment, due date, currency and invoice
 * type columns after the base document columns.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Services.DatabaseServices;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class ReceivedInvoiceAgendaFilterSqlGenerator : DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<ReceivedInvoice, IDocumentWithLiquidationsFilterSectionSqlGeneratorParams, ReceivedInvoiceAgendaFilterModel, DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>
    {
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(ReceivedInvoiceAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.DeductionOrDeliveryDateFilterSectionModel, result);

            return result;
        }

        protected override IDocumentWithLiquidationsFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentWithLiquidationsFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // The provider is resolved again on every call, and only a table name is passed, so
            // the table info is built from the name alone.
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<ReceivedInvoiceItem>();
            var tableInfo = new FilterQueryTableInfo(tableName);
            return tableInfo;
        }

        protected override FilterQueryTableInfo GetLiquidationTableInfo()
        {
            var tableName = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<ReceivedInvoiceLiquidation>();
            var tableInfo = new FilterQueryTableInfo(tableName);
            return tableInfo;
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            // The base columns come first and the four invoice columns follow, all passed through
            // GetColumnWithAlias of the same table info.
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias("Zaplacena");
            yield return tableInfo.GetColumnWithAlias("DateDue");
            yield return tableInfo.GetColumnWithAlias("CurrencyGuid");
            yield return tableInfo.GetColumnWithAlias("InvoiceType");
        }

        /// <summary>
        /// This generator hands the foreign-currency total to the base as its price column.
        /// </summary>
        protected override string GetTotalPricePropertyName()
        {
            return "TotalPriceInForeignCurrency";
        }
    }
}
