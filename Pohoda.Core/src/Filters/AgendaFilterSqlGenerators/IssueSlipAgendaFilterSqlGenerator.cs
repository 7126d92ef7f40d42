/*
 * Generates SQL pieces for issue slips on the plain document base and adds no sections beyond the
 * common seven. The entity alias is fixed to "iss", and the item table name comes from the SQLite
 * mapping of IssueSlipItem. The total-price column is the foreign-currency total. Listing adds
 * slip status and currency to the common columns.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using SQLite;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class IssueSlipAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<
        IssueSlip, IDocumentFilterSectionSqlGeneratorParams, IssueSlipAgendaFilterModel, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override IDocumentFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // Resolved on every call. The cast throws if the provider's connection is not a
            // SQLiteConnection.
            return new FilterQueryTableInfo(((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection)
                .GetMapping(typeof(IssueSlipItem)).TableName);
        }

        /// <summary>
        /// The column name comes from nameof on IssueSlip. Only the produced
        /// string matters.
        /// </summary>
        protected override string GetTotalPricePropertyName()
        {
            return nameof(IssueSlip.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Every entity column in the list, the ORDER BY, the summary join and the GROUP BY is
        /// qualified with this alias.
        /// </summary>
        protected override string GetEntityTableAlias()
        {
            return "iss";
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            // These two columns follow the base's twelve, in this order.
            yield return tableInfo.GetColumnWithAlias(nameof(IssueSlip.IssueSlipStatus));
            yield return tableInfo.GetColumnWithAlias(nameof(IssueSlip.CurrencyGuid));
        }
    }
}
