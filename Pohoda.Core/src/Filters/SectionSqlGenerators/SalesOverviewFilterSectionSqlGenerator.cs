/*
 * Filters item templates by whether they have movement, meaning whether they appear on items of
 * sale vouchers, issue slips, issued invoices or cash transactions that are dated in the chosen
 * range and not deleted. For each of the four document types, a correlated IN or NOT IN subquery
 * is built against the filtered item template's Guid. With movement, the four IN subqueries are
 * joined by OR. Without movement, NOT IN is used and the four are joined by AND, so a template
 * qualifies only when it is absent from all four. The date parameters of all subqueries collect in
 * one shared list, with repeats dropped by name.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Services.DatabaseServices;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class SalesOverviewFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<SalesOverviewFilterSectionModel>, SalesOverviewFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<SalesOverviewFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateSalesOverviewCondition(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateSalesOverviewCondition(FilterSectionSqlGeneratorParams<SalesOverviewFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Any other value of SelectedShowItemTemplateWithMovement yields no fragment.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.SelectedShowItemTemplateWithMovement == ShowItemTemplateWithMovementEnum.ItemTemplateWithMovement)
            {
                yield return GetItemTemplateWhereConditionForAllDocumentTypes(filterSectionSqlGeneratorParams, BasicSqlGenerator.CreateOrStatement, false);
            }
            else if (filterSectionSqlGeneratorParams.FilterSectionModel.SelectedShowItemTemplateWithMovement == ShowItemTemplateWithMovementEnum.ItemTemplateWithoutMovement)
            {
                yield return GetItemTemplateWhereConditionForAllDocumentTypes(filterSectionSqlGeneratorParams, BasicSqlGenerator.CreateAndStatement, true);
            }
        }

        private SqlFragment GetItemTemplateWhereConditionForAllDocumentTypes(FilterSectionSqlGeneratorParams<SalesOverviewFilterSectionModel> filterSectionSqlGeneratorParams, Func<string[], string> documentConditionFunc, bool isNegative)
        {
            // Each table gets its own fixed alias, so the nested subqueries of all four document
            // types can sit side by side in one WHERE clause.
            string saleVoucherTableAlias = "sv";
            string saleVoucherItemTableAlias = "svi";

            string issueSlipTableAlias = "isa";
            string issueSlipItemTableAlias = "isi";

            string issuedInvoiceTableAlias = "i";
            string issuedInvoiceItemTableAlias = "ii";

            string cashTransactionTableAlias = "ct";
            string cashTransactionItemTableAlias = "cti";

            // Only the issued invoice tables take their names from the provider resolved from the
            // MvvmCross container. The other three document types use their model class names
            // directly as table names.
            var databaseTableNameProvider = Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>();
            // This list is shared by all four GetItemTemplateWhereCondition calls, which append
            // their date parameters to it.
            List<ISqlQueryParameter> sqlQueryParameters = new List<ISqlQueryParameter>();

            // Each item condition ends with AND because it is pasted straight in front of the
            // MasterGuid test. ItemTemplateGuid IS NOT NULL keeps NULLs out of the subquery: in
            // SQL, a NOT IN list holding a NULL matches no row, which would empty the
            // without-movement result.
            string saleVoucherItemTableConditionPart = $"({saleVoucherItemTableAlias}.ItemTemplateGuid IS NOT NULL) AND ";
            string issueSlipItemTableConditionPart = $"({issueSlipItemTableAlias}.ItemTemplateGuid IS NOT NULL) AND ";
            // Issued invoice items tied to an issue slip item are left out, and so are cash
            // transaction items tied to an invoice or an advance invoice.
            string issuedInvoiceItemTableConditionPart = $"({issuedInvoiceItemTableAlias}.ItemTemplateGuid IS NOT NULL) AND ({issuedInvoiceItemTableAlias}.IssueSlipItemGuid is null) AND ";
            string cashTransactionItemTableConditionPart = $"({cashTransactionItemTableAlias}.ItemTemplateGuid IS NOT NULL) AND ({cashTransactionItemTableAlias}.InvoiceGuid is null) AND ({cashTransactionItemTableAlias}.AdvanceInvoiceGuid is null) AND ";

            var saleVoucherWherePart = GetItemTemplateWhereCondition(saleVoucherTableAlias, saleVoucherItemTableAlias, nameof(Core.DataModels.Documents.SaleVoucher), nameof(Core.DataModels.DocumentItems.SaleVoucherItem), saleVoucherItemTableConditionPart, isNegative, sqlQueryParameters, filterSectionSqlGeneratorParams);
            var issueSlipWherePart = GetItemTemplateWhereCondition(issueSlipTableAlias, issueSlipItemTableAlias, nameof(Core.DataModels.Documents.IssueSlip), nameof(Core.DataModels.DocumentItems.IssueSlipItem), issueSlipItemTableConditionPart, isNegative, sqlQueryParameters, filterSectionSqlGeneratorParams);
            var issuedInvoiceWherePart = GetItemTemplateWhereCondition(issuedInvoiceTableAlias, issuedInvoiceItemTableAlias, databaseTableNameProvider.GetTableName<Core.DataModels.Documents.IssuedInvoice>(), databaseTableNameProvider.GetTableName<Core.DataModels.DocumentItems.IssuedInvoiceItem>(), issuedInvoiceItemTableConditionPart, isNegative, sqlQueryParameters, filterSectionSqlGeneratorParams);
            var cashTransactionWherePart = GetItemTemplateWhereCondition(cashTransactionTableAlias, cashTransactionItemTableAlias, nameof(Core.DataModels.Documents.CashTransaction), nameof(Core.DataModels.DocumentItems.CashTransactionItem), cashTransactionItemTableConditionPart, isNegative, sqlQueryParameters, filterSectionSqlGeneratorParams);

            // Joins the four parts with the passed OR or AND statement and attaches the collected
            // parameters, dropping null entries.
            return new SqlFragment(documentConditionFunc(new[] { saleVoucherWherePart, issueSlipWherePart, issuedInvoiceWherePart, cashTransactionWherePart }), sqlQueryParameters.WhereNotNull());
        }

        private string GetItemTemplateWhereCondition(string documentAlias, string documentItemAlias, string documentName, string documentItemName, string itemWhereCondition, bool isNegative, List<ISqlQueryParameter> sqlQueryParameters, FilterSectionSqlGeneratorParams<SalesOverviewFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Example for sale vouchers with movement: (<alias>.Guid IN (SELECT
            // svi.ItemTemplateGuid FROM SaleVoucherItem AS svi WHERE (svi.ItemTemplateGuid IS NOT
            // NULL) AND svi.MasterGuid IN (SELECT sv.Guid FROM SaleVoucher AS sv WHERE (...)))),
            // where <alias> is the filtered entity's alias.
            string statementBeginningPart = isNegative ? "NOT IN" : "IN";
            string itemTemplateTableAlias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;

            var whereDocumentPart = GetDocumentWhereCondition(sqlQueryParameters, documentAlias, filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter);

            return $"({itemTemplateTableAlias}.Guid {statementBeginningPart} (SELECT {documentItemAlias}.ItemTemplateGuid FROM {documentItemName} AS {documentItemAlias} WHERE {itemWhereCondition}{documentItemAlias}.MasterGuid IN (SELECT {documentAlias}.Guid FROM {documentName} AS {documentAlias} WHERE ({whereDocumentPart}))))";
        }

        private string GetDocumentWhereCondition(List<ISqlQueryParameter> sqlQueryParameters, string tableAlias, DateFromToFilterComponentModel dateFromToFilter)
        {
            // The sync statuses DELETED, DELETED_TO_SEND and NEW_AND_DELETED exclude removed
            // documents. Their integer values are written into the SQL as literals, not as
            // parameters.
            var whereCondition = $"({tableAlias}.{nameof(Core.DataModels.ISyncStatusSupport.SyncStatus)} <> {(int)ItemSyncStatus.DELETED})" +
                                 $" AND ({tableAlias}.{nameof(Core.DataModels.ISyncStatusSupport.SyncStatus)} <> {(int)ItemSyncStatus.DELETED_TO_SEND})" +
                                 $" AND ({tableAlias}.{nameof(Core.DataModels.ISyncStatusSupport.SyncStatus)} <> {(int)ItemSyncStatus.NEW_AND_DELETED})";

            // The Date column name is taken from SaleVoucher but applied to whichever document
            // alias is passed. The table name is left empty because only the alias is needed in
            // the column reference.
            var dateRangeCondition = CreateConditionThat().Column(new FilterQueryTableInfo("", tableAlias), nameof(Core.DataModels.Documents.SaleVoucher.Date)).InDateRange(() => dateFromToFilter.DateFrom, () => dateFromToFilter.DateTo).Apply();

            //remove repeated parameters
            var dateRangeConditionParameters = dateRangeCondition.QueryParameters.Where(dateFromToParam => !sqlQueryParameters.Any(p => p.Name == dateFromToParam.Name));

            // All four calls build the date condition from the same DateFrom and DateTo, so their
            // parameters share names. Only the first call's parameters are added, and the later
            // subqueries reuse them by name.
            sqlQueryParameters.AddRange(dateRangeConditionParameters);

            return BasicSqlGenerator.CreateAndStatement(whereCondition, dateRangeCondition.Sql);
        }
    }
}
