/*
 * Generates SQL pieces for issued offers on the plain document base. It adds an offer status
 * section after the seven common ones. The item table name comes from the SQLite mapping of
 * IssuedOfferItem. The total-price column is the foreign-currency total. Listing adds offer
 * status, currency and the DateTo column to the common twelve.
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
    public class IssuedOfferAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<IssuedOffer, IDocumentFilterSectionSqlGeneratorParams,
        IssuedOfferAgendaFilterModel, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override DocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(IssuedOfferAgendaFilterModel model,
            System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var resultInstance = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);
            // Applied last, on the same result instance the common sections filled.
            ApplyFilterSection(model.IssuedOfferStatusFilterSectionModel, resultInstance);
            return resultInstance;
        }

        protected override IDocumentFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // Resolved on every call. The cast throws if the provider's connection is not a
            // SQLiteConnection. The alias is the default capital-letter form of the mapped name.
            return new FilterQueryTableInfo(((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection)
                .GetMapping(typeof(IssuedOfferItem)).TableName);
        }

        /// <summary>
        /// The name is taken from IssuedOffer, which produces just the column name
        /// TotalPriceInForeignCurrency.
        /// </summary>
        protected override string GetTotalPricePropertyName()
        {
            return nameof(IssuedOffer.TotalPriceInForeignCurrency);
        }

        /// <summary>
        /// Extends only the list columns. The summary keeps the base columns and the three-rate VAT
        /// sum.
        /// </summary>
        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias(nameof(IssuedOffer.OfferStatus));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedOffer.CurrencyGuid));
            yield return tableInfo.GetColumnWithAlias(nameof(IssuedOffer.DateTo));
        }
    }
}
