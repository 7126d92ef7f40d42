/*
 * Abstract issued-invoice generator on the liquidations base, with two sealed subclasses chosen by
 * application locale. Filtering runs the common, due-date and payment sections, then tax date,
 * then a locale-specific invoice type section. Both table names come from
 * IDatabaseTableNameProvider, and their aliases are the default capital-letter ones. Listing adds
 * payment, due-date, currency, type and demand columns. The summary adds advance-deduction prices
 * and computes VAT as the header total minus item VAT for items with one specific Transferred
 * value.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.IssuedInvoiceTypeFilterSectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.DatabaseServices;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public abstract class IssuedInvoiceAgendaFilterSqlGenerator :
        DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<IssuedInvoice, IDocumentWithLiquidationsFilterSectionSqlGeneratorParams,
            IssuedInvoiceAgendaFilterModel, DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Runs after the base's nine sections and before the locale subclass adds the invoice type
        /// section.
        /// </summary>
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(IssuedInvoiceAgendaFilterModel model,
            System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var resultInstance = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            ApplyFilterSection(model.TaxDateFromToFilterSectionModel, resultInstance);
            return resultInstance;
        }

        protected override IDocumentWithLiquidationsFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentWithLiquidationsFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetLiquidationTableInfo()
        {
            // Resolved on each call. The alias is derived from the capitals of the returned name
            // and is reused for the liquidation subquery.
            var databaseTableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            var tableName = databaseTableNameProvider.GetTableName<IssuedInvoiceLiquidation>();
            return new FilterQueryTableInfo(tableName);
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            var databaseTableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            // The item table is looked up by IssuedInvoiceItemBase. Summary rows join it through
            // MasterGuid.
            var tableName = databaseTableNameProvider.GetTableName<IssuedInvoiceItemBase>();
            return new FilterQueryTableInfo(tableName);
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            // Added after the base's twelve columns. The last base column is already the
            // foreign-currency total.
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedInvoiceBase<>.Zaplacena));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedInvoiceBase<>.DateDue));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedInvoiceBase<>.CurrencyGuid));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedInvoiceBase<>.InvoiceType));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedInvoiceBase<>.DemandForPaymentGuid));
        }

        protected override string GetTotalPricePropertyName()
        {
            // Both list and amount-related section params use the foreign-currency total for
            // issued invoices.
            return nameof(IssuedInvoiceBase<>.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Appends the home- and foreign-currency advance deduction prices after the liquidation
        /// columns.
        /// </summary>
        protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            foreach (var column in base.GetSelectSqlPartColumnsForSummary(tableInfo, documentItemTableInfo))
            {
                yield return column;
            }

            yield return $" {tableInfo.TableAlias}.NonTaxAdvanceInvoiceDeductionPrice AS NonTaxAdvanceInvoiceDeductionPrice ";
            yield return $" {tableInfo.TableAlias}.TaxAdvanceInvoiceDeductionPrice AS TaxAdvanceInvoiceDeductionPrice ";

            yield return $" {tableInfo.TableAlias}.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency AS NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency ";
            yield return $" {tableInfo.TableAlias}.TaxAdvanceInvoiceDeductionPriceInForeignCurrency AS TaxAdvanceInvoiceDeductionPriceInForeignCurrency ";
        }

        protected override string GetSelectSqlPartTotalVatForSummary(
            FilterQueryTableInfo tableInfo,
            FilterQueryTableInfo documentItemTableInfo)
        {
            // Subtracts, over the joined item rows, the PriceVAT of each item whose Transferred
            // equals 4. Example: header VAT 310 with matching items of 50 and 20 gives 240. With
            // no items, the LEFT JOIN row is all NULL, the CASE falls to 0, and TotalVat equals
            // the header sum.
            return $" ({tableInfo.TableAlias}.PriceHighVAT + {tableInfo.TableAlias}.PriceLowVAT + {tableInfo.TableAlias}.PriceThirdVAT) " +
                   $"- SUM(CASE WHEN {documentItemTableInfo.TableAlias}.{nameof(IssuedInvoiceItemBase.Transferred)} = {4} THEN " +
                   $"{documentItemTableInfo.TableAlias}.{nameof(IssuedInvoiceItemBase.PriceVAT)} ELSE 0 END) AS TotalVat ";
        }
    }

    /// <summary>
    /// Registered through the attribute for the Czech application locale only.
    /// </summary>
    [Util.IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = Constants.ApplicationLocaleEnum.Czech)]
    public sealed class CzechIssuedInvoiceAgendaFilterSqlGenerator : IssuedInvoiceAgendaFilterSqlGenerator
    {
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
            IssuedInvoiceAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var resultInstance = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            // The hard cast throws InvalidCastException if the model holds a different type
            // section.
            ApplyFilterSection((CzechIssuedInvoiceTypeFilterSectionModel)model.IssuedInvoiceTypeFilterSectionModel, resultInstance);
            return resultInstance;
        }
    }

    /// <summary>
    /// Registered through the attribute for the Slovak application locale only.
    /// </summary>
    [Util.IocRegisterIncludingInterfacesAsMultiInstance(OnlyForAppLocale = Constants.ApplicationLocaleEnum.Slovak)]
    public sealed class SlovakIssuedInvoiceAgendaFilterSqlGenerator : IssuedInvoiceAgendaFilterSqlGenerator
    {
        protected override DocumentWithLiquidationsAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
            IssuedInvoiceAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var resultInstance = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            // Same as the Czech variant, but the cast expects the Slovak type section model.
            ApplyFilterSection((SlovakIssuedInvoiceTypeFilterSectionModel)model.IssuedInvoiceTypeFilterSectionModel, resultInstance);
            return resultInstance;
        }
    }
}
