/*
 * Builds the filter SQL for advance invoices on top of the shared document-with-liquidations
 * generator. The base result is created first, then the advance payment and tax document sections
 * are merged into that same result in that order. Each section's params get the base members plus
 * the tax document and issued invoice item table infos, and the result's two matching join flags.
 * The summary query adds two grouped derived-table joins after the base joins, and the list select
 * appends six advance invoice columns after the base ones.
 */
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.DatabaseServices;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
	public class AdvanceInvoiceAgendaFilterSqlGenerator : DocumentWithLiquidationsAgendaFilterSqlGeneratorBase<
		AdvanceInvoice,
		IAdvanceInvoiceFilterSectionSqlGeneratorParams,
		AdvanceInvoiceAgendaFilterModel,
		AdvanceInvoiceAgendaFilterSqlGeneratorResult>
	{
		protected override AdvanceInvoiceAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
			AdvanceInvoiceAgendaFilterModel model, 
			Func<IEnumerable<string>> getSelectSqlPartFunc)
		{
			// Whatever the base call builds comes first. The two sections below are merged into
			// this same result object one after the other, so the second one is initialized from
			// the result as the first merge left it.
			var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

			ApplyFilterSection(model.AdvancePaymentFilterSectionModel, result);
			ApplyFilterSection(model.AdvanceInvoiceTaxDocumentsFilterSectionModel, result);

			return result;
		}

		protected override IAdvanceInvoiceFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
		{
			// Returns the advance-invoice params type so InitializeAgendaFilterParams can set the
			// tax document and invoice item members that
			// IAdvanceInvoiceFilterSectionSqlGeneratorParams declares.
			return new AdvanceInvoiceFilterSectionSqlGeneratorParams<TFilterSectionModel>();
		}

		protected override IEnumerable<string> CreateJoinStatementsForSummaryModel(
			FilterQueryTableInfo tableInfo, 
			FilterQueryTableInfo documentItemInfo)
		{
			// The base joins are passed through unchanged and first. Both extra LEFT JOINs refer
			// only to the entity alias, so every advance invoice row is kept even when nothing
			// matches them.
			var joinStatements = base.CreateJoinStatementsForSummaryModel(tableInfo, documentItemInfo);

			foreach (var joinStatement in joinStatements)
			{
				yield return joinStatement;
			}

			var taxDocumentInfo = GetTaxDocumentTableInfo();
			// One advance invoice matches many tax documents and invoice items, so each is reduced
			// to one row per advance invoice before joining, as the liquidations are; joining the raw
			// tables would multiply the item rows and every item SUM. A non-null Guid still tells
			// the filter sections that one exists.
			yield return $"LEFT JOIN (SELECT {taxDocumentInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.AdvanceInvoiceGuid)}, MAX({taxDocumentInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.Guid)}) AS {nameof(AdvanceInvoiceTaxDocument.Guid)} FROM {taxDocumentInfo.TableName} {taxDocumentInfo.TableAlias} GROUP BY {taxDocumentInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.AdvanceInvoiceGuid)}) AS {taxDocumentInfo.TableAlias} ON ({tableInfo.TableAlias}.{nameof(AdvanceInvoice.Guid)}={taxDocumentInfo.TableAlias}.{nameof(AdvanceInvoiceTaxDocument.AdvanceInvoiceGuid)})";

			var issuedInvoiceItemInfo = GetInvoiceItemsTableInfo();
			// Issued invoice items are collapsed the same way, keyed by the AdvanceInvoiceGuid on
			// the item. For example, three items pointing to advance A become one row holding the
			// largest item Guid. An advance with no such items gets a NULL Guid from the LEFT
			// JOIN.
			yield return $"LEFT JOIN (SELECT {issuedInvoiceItemInfo.TableAlias}.{nameof(IssuedInvoiceItem.AdvanceInvoiceGuid)}, MAX({issuedInvoiceItemInfo.TableAlias}.{nameof(IssuedInvoiceItem.Guid)}) AS {nameof(IssuedInvoiceItem.Guid)} FROM {issuedInvoiceItemInfo.TableName} {issuedInvoiceItemInfo.TableAlias} GROUP BY {issuedInvoiceItemInfo.TableAlias}.{nameof(IssuedInvoiceItem.AdvanceInvoiceGuid)}) AS {issuedInvoiceItemInfo.TableAlias} ON ({tableInfo.TableAlias}.{nameof(AdvanceInvoice.Guid)}={issuedInvoiceItemInfo.TableAlias}.{nameof(IssuedInvoiceItem.AdvanceInvoiceGuid)})";
		}

		protected override void InitializeAgendaFilterParams<TFilterSectionModel>(
			IAdvanceInvoiceFilterSectionSqlGeneratorParams filterParams, 
			TFilterSectionModel filterSectionModel,
			AdvanceInvoiceAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
		{
			// The base fills the section model, entity table, entity type and group-by flag. The
			// members below exist only on the advance invoice params. Both Is...Generated flags
			// are copied from the result at this moment, so a section reads the values left by
			// earlier merges.
			base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);

			filterParams.TaxDocumentsTableInfo = GetTaxDocumentTableInfo();
			filterParams.IsJoinToTaxDocumentsGenerated = agendaFilterSqlGeneratorResult.IsJoinToTaxDocumentsGenerated;

			filterParams.InvoiceItemsTableInfo = GetInvoiceItemsTableInfo();
			filterParams.IsJoinToInvoiceItemsGenerated = agendaFilterSqlGeneratorResult.IsJoinToInvoiceItemsGenerated;
		}

		protected override FilterQueryTableInfo GetDocumentItemTableInfo()
		{
			// The item table name is read from the connection's mapping of AdvanceInvoiceItem, and
			// no explicit alias is passed.
			var tableInfo = new FilterQueryTableInfo(Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<AdvanceInvoiceItem>().TableName);
			return tableInfo;
		}

		protected override FilterQueryTableInfo GetLiquidationTableInfo()
		{
			// The liquidation table is looked up the same way, from the AdvanceInvoiceLiquidation
			// mapping.
			var tableInfo = new FilterQueryTableInfo(Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<AdvanceInvoiceLiquidation>().TableName);
			return tableInfo;
		}

		private FilterQueryTableInfo GetTaxDocumentTableInfo()
		{
			// This table name is a fixed string rather than a connection mapping lookup. Both the
			// summary join and the section params use this one table info.
			var tableInfo = new FilterQueryTableInfo("AdvanceInvoiceTaxDocument");
			return tableInfo;
		}

		private FilterQueryTableInfo GetInvoiceItemsTableInfo()
		{
			// Resolved through IDatabaseTableNameProvider for IssuedInvoiceItemBase. The summary
			// join above and the section params share this table info, so both refer to the same
			// alias.
			var invoiceItemsTableInfo = new FilterQueryTableInfo(Mvx.IoCProvider.Resolve<IDatabaseTableNameProvider>().GetTableName<IssuedInvoiceItemBase>());
			return invoiceItemsTableInfo;
		}

		protected override string GetTotalPricePropertyName()
		{
			// The base class asks for this property name as the item total price. For advance
			// invoices it is the foreign-currency total.
			return nameof(AdvanceInvoiceItem.TotalPriceInForeignCurrency);
		}

		protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
		{
			// Base columns come first, then six advance invoice columns, each qualified with the
			// entity alias through GetColumnWithAlias.
			var columnNames = base.GetDocumentSqlSelectPartColumns(tableInfo);

			foreach (var columnName in columnNames)
			{
				yield return columnName;
			}

			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.Zaplacena));
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.DateDue));
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.CurrencyGuid));
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.DeductedAmount));
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.AdvanceInvoiceType));
			yield return tableInfo.GetColumnWithAlias(nameof(AdvanceInvoice.DemandForPaymentGuid));
		}
	}
}
