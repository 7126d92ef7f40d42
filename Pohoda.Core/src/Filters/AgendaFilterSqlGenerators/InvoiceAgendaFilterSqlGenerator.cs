/*
 * Builds the SQL for the invoice agenda filter on top of the liquidation document generator. It
 * adds the tax date section's conditions to the base result and points the base at the
 * InvoiceLiquidation table and at the table mapped for InvoiceItem. It also appends invoice
 * columns to the document select list and names the foreign-currency total as the price property.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using MvvmCross;
using Pohoda.Core.Providers;


namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class InvoiceAgendaFilterSqlGenerator:DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<Invoice,IDocumentWithLiquidationsFilterSectionSqlGeneratorParams, InvoiceAgendaFilterModel>
    {
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(InvoiceAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            // The base result is built first, so the tax date condition is added to it rather than
            // replacing it.
            var result=base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection<TaxDateFromToFilterSectionModel>(model.TaxDateFromToFilterSectionModel, result);
            return result;
        }

        protected override IDocumentWithLiquidationsFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentWithLiquidationsFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetLiquidationTableInfo()
        {
            return new FilterQueryTableInfo("InvoiceLiquidation");
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // The item table name is read from the connection's mapping of InvoiceItem instead of
            // a literal, so it follows that type's mapping.
            return new FilterQueryTableInfo(Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping(typeof(InvoiceItem)).TableName);
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            // Base columns come first, then the four invoice columns in a fixed order. "Zaplacena"
            // is a literal column name, while the other three come from Invoice property names.
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias("Zaplacena");
            yield return tableInfo.GetColumnWithAlias(nameof(Invoice.DateDue));
            yield return tableInfo.GetColumnWithAlias(nameof(Invoice.EetStatus));
            yield return tableInfo.GetColumnWithAlias(nameof(Invoice.CurrencyGuid));
        }

        protected override string GetTotalPricePropertyName()
        {
            // The base reads the total price through this name, and for invoices that is the
            // foreign-currency total.
            return nameof(Invoice.TotalPriceInForeignCurrency);
        }
    }
}
