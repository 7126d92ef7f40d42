/*
 * Builds filter SQL for business partners directly on the generic base, merging ten filter
 * sections in a fixed order after the base result is created. Each section's params carry table
 * infos for delivery addresses and nine other tables, each built from the connection mapping
 * without an alias, plus the result's delivery address join flag. Results are always ordered by
 * the partner's normalized company-or-name column.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
	public class BusinessPartnerAgendaFilterSqlGenerator : AgendaFilterSqlGeneratorBase<
		BusinessPartner,
		IBusinessPartnerSectionSqlGeneratorParams,
		BusinessPartnerAgendaFilterModel,
		BusinessPartnerAgendaFilterSqlGeneratorResult>
	{
		protected override BusinessPartnerAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(
			BusinessPartnerAgendaFilterModel model, 
			Func<IEnumerable<string>> getSelectSqlPartFunc)
		{
			var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

			// The sections are merged one by one into the same result. Each later section is
			// initialized from the result as the earlier merges left it, so reordering these calls
			// can change the SQL produced.
			ApplyFilterSection(model.SearchedTextFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerBusinessRelationFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerIdentificationNumberFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerAddressFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerAdditionalDataFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerBusinessDataFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerPaymentDataFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerDuplicateRecordFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerCenterAndActivityFilterSectionModel, result);
			ApplyFilterSection(model.BusinessPartnerAddressUsageFilterSectionModel, result);

			return result;
		}

		protected override void InitializeAgendaFilterParams<TFilterSectionModel>(
			IBusinessPartnerSectionSqlGeneratorParams filterParams, 
			TFilterSectionModel filterSectionModel,
			BusinessPartnerAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
		{
			base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);

			// These ten table infos are rebuilt from the connection mapping for every section,
			// whether or not that section uses them.
			filterParams.DeliveryAddressTableInfo = GetTableName<DeliveryAddress>();
			filterParams.AdvanceInvoiceTableInfo = GetTableName<AdvanceInvoice>();
			filterParams.AdvanceInvoiceTaxDocumentTableInfo = GetTableName<AdvanceInvoiceTaxDocument>();
			filterParams.ReceivedInvoiceTableInfo = GetTableName<ReceivedInvoice>();
			filterParams.CashTransactionTableInfo = GetTableName<CashTransaction<CashTransactionItem>>();
			filterParams.IssuedInvoiceTableInfo = GetTableName<IssuedInvoice>();
			filterParams.IssuedOfferTableInfo = GetTableName<IssuedOffer>();
			filterParams.IssueSlipTableInfo = GetTableName<IssueSlip>();
			filterParams.ReceivedOrderTableInfo = GetTableName<ReceivedOrder>();
			filterParams.SaleVoucherTableInfo = GetTableName<SaleVoucher>();

			// The delivery address flag is copied at this point, so a section can see whether the
			// result already reports that join.
			filterParams.IsJoinToDeliveryAddressGenerated = agendaFilterSqlGeneratorResult.IsJoinToDeliveryAddressGenerated;
		}

		protected override IBusinessPartnerSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
		{
			return new BusinessPartnerSectionSqlGeneratorParams<TFilterSectionModel>();
		}

		protected override string GenerateOrderBySqlPart(BusinessPartnerAgendaFilterModel model)
		{
			var entityTableInfo = GetEntityTableInfo();
			// Ordering ignores the model and always uses the normalized name column under the
			// entity alias. The leading space separates it from the WHERE or GROUP BY text it is
			// appended to.
			var sqlPart = $" ORDER BY {entityTableInfo.TableAlias}.{nameof(BusinessPartner.CompanyNameOrNameNormalized)}";

			return sqlPart;
		}

		/// <summary>
		/// Works for any mapped type. Its type parameter is separate from the class's TEntity, and
		/// the returned info is created without an alias.
		/// </summary>
		private FilterQueryTableInfo GetTableName<TEntity>()
		{
			var tableName = Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<TEntity>().TableName;
			var tableNameModel = new FilterQueryTableInfo(tableName);

			return tableNameModel;
		}
	}
}
