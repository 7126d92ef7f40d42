/*
 * Builds filter SQL for advance invoice tax documents from the generic document generator, adding
 * only the tax date section after whatever the base result holds. Section params are the plain
 * document params, with no extra table infos. Items come from the mapped
 * AdvanceInvoiceTaxDocumentItem table, and the list select appends the currency column. The
 * summary select reads prices from the document row and sums only the item VAT.
 */
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
	public class AdvanceInvoiceTaxDocumentAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<
		AdvanceInvoiceTaxDocument,
		IDocumentFilterSectionSqlGeneratorParams,
		AdvanceInvoiceTaxDocumentAgendaFilterModel,
		DocumentAgendaFilterSqlGeneratorResult>
	{
		protected override DocumentAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
			AdvanceInvoiceTaxDocumentAgendaFilterModel model, 
			Func<IEnumerable<string>> getSelectSqlPartFunc)
		{
			// The tax date section is merged into the result the base call returns, after anything
			// the base already put there.
			var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

			ApplyFilterSection(model.TaxDateFromToFilterSectionModel, result);

			return result;
		}

		protected override IDocumentFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
		{
			// Plain document params are enough because this generator adds nothing to
			// InitializeAgendaFilterParams.
			return new DocumentFilterSectionSqlGeneratorParams<TFilterSectionModel>();
		}

		protected override FilterQueryTableInfo GetDocumentItemTableInfo()
		{
			var tableInfo = new FilterQueryTableInfo(Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<AdvanceInvoiceTaxDocumentItem>().TableName);
			return tableInfo;
		}

		protected override string GetTotalPricePropertyName()
		{
			return nameof(AdvanceInvoiceTaxDocumentItem.TotalPriceInForeignCurrency);
		}

		protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
		{
			var columnNames = base.GetDocumentSqlSelectPartColumns(tableInfo);

			foreach (var columnName in columnNames)
			{
				yield return columnName;
			}

			// The currency Guid follows the base document columns and is qualified with the entity
			// alias.
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoiceTaxDocument.CurrencyGuid));
		}

		protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(
			FilterQueryTableInfo tableInfo, 
			FilterQueryTableInfo documentItemTableInfo)
		{
			// These summary columns do not include any base ones. TotalPrice, TotalVat and the
			// foreign-currency total come from the document row as they are, and only the
			// foreign-currency VAT is summed over the joined item rows. TotalVat adds the three
			// VAT bands; for example, 210 + 100 + 0 gives 310.
			yield return $" {tableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.TotalPriceWithVAT)} AS {nameof(SummaryResultModel.TotalPrice)} ";
			yield return $" ({tableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.PriceHighVAT)} + {tableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.PriceLowVAT)} + {tableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.PriceThirdVAT)}) AS {nameof(SummaryResultModel.TotalVat)} ";
			yield return $" {tableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.TotalPriceInForeignCurrency)} AS {nameof(SummaryResultModel.TotalPriceInForeignCurrency)} ";
			yield return $" SUM({documentItemTableInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocumentItem.PriceVatInForeignCurrency)}) AS {nameof(SummaryResultModel.TotalPriceVatInForeignCurrency)} ";
		}
	}
}
