/*
 * Builds the JOIN, WHERE and GROUP BY pieces of an advance-invoice filter query for the
 * tax-document section, whose three options select invoices that have a tax document, or that lack
 * one and whose liquidation is older than 15 days or within the last 15 days. The three overrides
 * supply these pieces to FilterSectionSqlGeneratorBase. Join flags in the params tell which joins
 * earlier sections already emitted, and the flags set on the result record the joins this section
 * adds so that later sections skip them. Checking all three options counts as no filter, so every
 * piece is then skipped.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;

namespace Pohoda.Core.Filters.SectionSqlGenerators;

public class AdvanceInvoiceTaxDocumentsFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel>, 
    AdvanceInvoiceTaxDocumentsFilterSectionModel, AdvanceInvoiceTaxDocumentsFilterSectionSqlGeneratorResult, AdvanceInvoiceAgendaFilterSqlGeneratorResult>
{
    protected override string GenerateJoinSqlPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> generatorParams,
        AdvanceInvoiceTaxDocumentsFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
    {
        // Nothing is emitted when the section is inactive, or when all three joins (tax documents,
        // liquidation, invoice items) already exist in the query, since a second join with the
        // same alias would clash.
        if (!IsFilterUsed(generatorParams.FilterSectionModel) ||
            generatorParams.IsJoinToTaxDocumentsGenerated && generatorParams.IsJoinToLiquidationGenerated && generatorParams.IsJoinToInvoiceItemsGenerated)
        {
            return null;
        }

        var sb = new StringBuilder();

        // The tax-document join is needed by every option, because each one tests whether a
        // tax-document row matched.
        if (!generatorParams.IsJoinToTaxDocumentsGenerated)
        {
            // Marking the join on the result lets later generators see that this alias is already
            // available.
            filterSectionSqlGeneratorResult.IsJoinToTaxDocumentsGenerated = true;
            sb.Append($"LEFT JOIN {generatorParams.TaxDocumentsTableInfo.TableName} AS {generatorParams.TaxDocumentsTableInfo.TableAlias} ON ({generatorParams.EntityTableInfo.TableAlias}.Guid={generatorParams.TaxDocumentsTableInfo.TableAlias}.AdvanceInvoiceGuid)");
        }

        // Only the two "not created" options read liquidation dates and invoice items, so these
        // joins are skipped when just IsCreated is checked. Both joins use the same test, so they
        // are added together.
        if (!generatorParams.IsJoinToLiquidationGenerated && IsLiquidationTableAndInvoiceItemsTableJoinNeeded(generatorParams.FilterSectionModel))
        {
            filterSectionSqlGeneratorResult.IsJoinToLiquidationGenerated = true;
            sb.Append($"LEFT JOIN {generatorParams.LiquidationTableInfo.TableName} AS {generatorParams.LiquidationTableInfo.TableAlias} ON ({generatorParams.EntityTableInfo.TableAlias}.Guid={generatorParams.LiquidationTableInfo.TableAlias}.InvoiceGuid)");
        }

        if (!generatorParams.IsJoinToInvoiceItemsGenerated && IsLiquidationTableAndInvoiceItemsTableJoinNeeded(generatorParams.FilterSectionModel))
        {
            filterSectionSqlGeneratorResult.IsJoinToInvoiceItemsGenerated = true;
            sb.Append($"LEFT JOIN {generatorParams.InvoiceItemsTableInfo.TableName} AS {generatorParams.InvoiceItemsTableInfo.TableAlias} ON ({generatorParams.EntityTableInfo.TableAlias}.Guid={generatorParams.InvoiceItemsTableInfo.TableAlias}.AdvanceInvoiceGuid)");
        }

        return sb.ToString();
    }

    protected override SqlFragment GenerateWhereSqlPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> filterSectionSqlGeneratorParams, AdvanceInvoiceTaxDocumentsFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
    {
        // Each checked option contributes one AND group, and the groups are ORed, so an invoice
        // matches if it satisfies any checked option.
        return BasicSqlGenerator.CreateOrStatement(CreateAdvanceInvoiceTaxDocumentsWhereSqlParts(filterSectionSqlGeneratorParams));
    }

    private IEnumerable<SqlFragment> CreateAdvanceInvoiceTaxDocumentsWhereSqlParts(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> generatorParams)
    {
        // All three options checked means "show everything", so no condition is produced.
        if (!IsFilterUsed(generatorParams.FilterSectionModel))
        {
            yield break;
        }

        if (generatorParams.FilterSectionModel.IsCreated)
        {
            yield return CreateAdvanceInvoiceIsCreatedTaxDocumentsWhereSqlAndPart(generatorParams);
        }

        if (generatorParams.FilterSectionModel.IsNotCreatedAfter15Days)
        {
            yield return CreateAdvanceInvoiceNotCreatedAfter15DaysTaxDocumentsWhereSqlAndPart(generatorParams);
        }

        if (generatorParams.FilterSectionModel.IsNotCreatedBefore15Days)
        {
            yield return CreateAdvanceInvoiceNotCreatedBefore15DaysTaxDocumentsWhereSqlAndPart(generatorParams);
        }
    }

    private SqlFragment CreateAdvanceInvoiceIsCreatedTaxDocumentsWhereSqlAndPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> generatorParams)
    {
        var advanceInvoiceTableInfo = generatorParams.EntityTableInfo;
        var taxDocumentsTableInfo = generatorParams.TaxDocumentsTableInfo;

        // With a LEFT JOIN, a non-null tax-document Guid means at least one tax document
        // references this advance invoice.
        var isCreatedExpression = new SqlFragment($"{taxDocumentsTableInfo.TableAlias}.Guid IS NOT NULL");

        return BasicSqlGenerator.CreateAndStatement(
            CurrencySqlPart(advanceInvoiceTableInfo),
            isCreatedExpression
        );
    }

    private SqlFragment CreateAdvanceInvoiceNotCreatedAfter15DaysTaxDocumentsWhereSqlAndPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> generatorParams)
    {
        var advanceInvoiceTableInfo = generatorParams.EntityTableInfo;
        var taxDocumentsTableInfo = generatorParams.TaxDocumentsTableInfo;
        var invoiceItemsTableInfo = generatorParams.InvoiceItemsTableInfo;
        var liquidationTableInfo = generatorParams.LiquidationTableInfo;

        // Cutoff for old liquidations: if today is day 20 of a month, endDate is day 5, and only
        // liquidations dated before that count.
        var endDate = DateTime.Today.AddDays(-15);

        // A null Guid from the LEFT JOIN means no tax document references this advance invoice.
        var invoiceItemsRelationSqlPart = new SqlFragment($"{taxDocumentsTableInfo.TableAlias}.Guid IS NULL");
        var invoiceDateSqlPart = CreateConditionThat().Column(liquidationTableInfo, "Date").LowerThan().ValueAsExpr(() => endDate).Apply();

        return BasicSqlGenerator.CreateAndStatement(
            CurrencySqlPart(advanceInvoiceTableInfo),
            InvoiceRelationSqlPart(invoiceItemsTableInfo),
            invoiceItemsRelationSqlPart,
            invoiceDateSqlPart
        );
    }

    private SqlFragment CreateAdvanceInvoiceNotCreatedBefore15DaysTaxDocumentsWhereSqlAndPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> generatorParams)
    {
        var advanceInvoiceTableInfo = generatorParams.EntityTableInfo;
        var taxDocumentsTableInfo = generatorParams.TaxDocumentsTableInfo;
        var invoiceItemsTableInfo = generatorParams.InvoiceItemsTableInfo;
        var liquidationTableInfo = generatorParams.LiquidationTableInfo;

        // Recent window: if today is day 20, the range runs from day 5 to day 20. Whether its ends
        // are inclusive is decided by InDateRange.
        var endDate = DateTime.Today;
        var startDate = endDate.AddDays(-15);

        var invoiceItemsRelationSqlPart = new SqlFragment($"{taxDocumentsTableInfo.TableAlias}.Guid IS NULL");
        var invoiceDateSqlPart = CreateConditionThat().Column(liquidationTableInfo, "Date").InDateRange(() => startDate, () => endDate).Apply();

        return BasicSqlGenerator.CreateAndStatement(
            CurrencySqlPart(advanceInvoiceTableInfo),
            InvoiceRelationSqlPart(invoiceItemsTableInfo),
            invoiceItemsRelationSqlPart,
            invoiceDateSqlPart
        );
    }

    /// <summary>
    /// Restricts every option to advance invoices in the session's home currency, as read from
    /// App.Session when the condition is built.
    /// </summary>
    private SqlFragment CurrencySqlPart(FilterQueryTableInfo advanceInvoiceTableInfo)
    {
        return CreateConditionThat().Column(advanceInvoiceTableInfo, "CurrencyGuid").Equal().ValueAsExpr(() => App.Session.HomeCurrency.Guid).Apply();
    }

    private SqlFragment InvoiceRelationSqlPart(FilterQueryTableInfo invoiceItemsTableInfo)
    {
        // True only when the LEFT JOIN to invoice items found no row whose AdvanceInvoiceGuid
        // matches this invoice.
        return new SqlFragment($"{invoiceItemsTableInfo.TableAlias}.Guid IS NULL");
    }

    protected override string GenerateGroupBySqlPart(AdvanceInvoiceFilterSectionSqlGeneratorParams<AdvanceInvoiceTaxDocumentsFilterSectionModel> filterSectionSqlGeneratorParams,
        AdvanceInvoiceTaxDocumentsFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
    {
        // The LEFT JOINs can return several rows per advance invoice, and grouping by its Guid
        // folds them back into one. The flag stops a second section from adding the same GROUP BY
        // column.
        if (filterSectionSqlGeneratorResult.IsGroupByEntityIdGenerated || !IsFilterUsed(filterSectionSqlGeneratorParams.FilterSectionModel))
        {
            return null;
        }

        filterSectionSqlGeneratorResult.IsGroupByEntityIdGenerated = true;
        return $"{filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid";
    }

    private bool IsLiquidationTableAndInvoiceItemsTableJoinNeeded(AdvanceInvoiceTaxDocumentsFilterSectionModel filterSectionModel)
    {
        return filterSectionModel.IsNotCreatedAfter15Days || filterSectionModel.IsNotCreatedBefore15Days;
    }

    /// <summary>
    /// Returns false only when all three options are checked at once. Any other combination,
    /// including none checked, counts as used.
    /// </summary>
    private bool IsFilterUsed(AdvanceInvoiceTaxDocumentsFilterSectionModel filterSectionModel)
    {
        return !(filterSectionModel.IsCreated && filterSectionModel.IsNotCreatedAfter15Days && filterSectionModel.IsNotCreatedBefore15Days);
    }
}
