/*
 * Builds the SQL pieces that filter, list and summarize cash transactions, on top of the shared
 * document generator. Filtering first applies the common document sections and then five
 * cash-specific ones (tax date, payment date, payment, transaction type, liquidation type) to one
 * shared result object. The document item table name comes from the SQLite mapping of
 * CashTransactionItem. The total-price column is the foreign-currency total. Listing adds currency
 * and transaction type to the common columns. The summary column set is written out here in full
 * and adds the transaction type as DocumentType.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class CashTransactionAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<CashTransaction<CashTransactionItem>, IDocumentFilterSectionSqlGeneratorParams, CashTransactionAgendaFilterModel, DocumentAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// The base call applies the common document sections and returns the result object. The
        /// cash sections are then added to that same instance, so the returned result carries both
        /// sets.
        /// </summary>
        protected override DocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(CashTransactionAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var agendaFilterSqlGeneratorResult = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            ApplyFilterSection(model.TaxDateFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.PaymentDateFromToFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.CashTransactionPaymentFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.CashTransactionTypeFilterSectionModel, agendaFilterSqlGeneratorResult);
            ApplyFilterSection(model.CashTransactionLiquidationTypeFilterSectionModel, agendaFilterSqlGeneratorResult);
            return agendaFilterSqlGeneratorResult;
        }

        protected override IDocumentFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // The provider is resolved from the MvvmCross container on every call, and its
            // Connection is cast to SQLiteConnection, which throws if it is another type. The
            // alias is left to FilterQueryTableInfo's default, the capital letters of the mapped
            // table name.
            return new FilterQueryTableInfo(((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection)
                .GetMapping(typeof(CashTransactionItem)).TableName);
        }

        protected override string GetTotalPricePropertyName()
        {
            // This name is both the last list column and the TotalPricePropertyName passed to
            // every section's params, so both use the foreign-currency total.
            return nameof(CashTransaction.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Yields the base's twelve common columns first, then CurrencyGuid and TransactionType,
        /// each qualified with the table alias.
        /// </summary>
        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias(nameof(CashTransaction.CurrencyGuid));
            yield return tableInfo.GetColumnWithAlias(nameof(CashTransaction.TransactionType));
        }

        /// <summary>
        /// Does not call the base, so the VAT sum is written inline instead of going through
        /// GetSelectSqlPartTotalVatForSummary. The only addition is the DocumentType column.
        /// </summary>
        protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            yield return $" {tableInfo.TableAlias}.TotalPriceWithVAT AS TotalPrice ";
            yield return $" ({tableInfo.TableAlias}.PriceHighVAT + {tableInfo.TableAlias}.PriceLowVAT + {tableInfo.TableAlias}.PriceThirdVAT) AS TotalVat ";

            yield return $" {tableInfo.TableAlias}.TotalPriceInForeignCurrency AS TotalPriceInForeignCurrency ";
            // The only aggregate here. Plain header columns next to it are valid because the
            // summary groups by document Guid. A transaction with no item rows yields NULL here,
            // not 0.
            yield return $" SUM({documentItemTableInfo.TableAlias}.PriceVatInForeignCurrency) AS TotalPriceVatInForeignCurrency ";

            yield return $" {tableInfo.TableAlias}.TransactionType AS DocumentType ";
        }
    }
}
