/*
 * Generates filter SQL for sale vouchers on top of the document generator base. After the base
 * sections it applies the payment, voucher type and Ekasa status sections. Each section's params
 * object receives table infos for SaleVoucherEkasa and SaleVoucherPayment, plus the result's
 * current join flags. The summary query joins both tables after the base joins, and the summary
 * select is replaced by total price, summed VAT and voucher type columns.
 */
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Providers;
using Pohoda.Core.Util;
using SQLite;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.AgendaFilterSqlGenerators
{
    public class SaleVoucherAgendaFilterSqlGenerator : DocumentAgendaFilterSqlGeneratorBase<SaleVoucher, ISaleVoucherFilterSectionSqlGeneratorParams, SaleVoucherAgendaFilterModel, SaleVoucherAgendaFilterSqlGeneratorResult>
    {
        protected override SaleVoucherAgendaFilterSqlGeneratorResult CreateSqlGeneratorResultForModel(SaleVoucherAgendaFilterModel model, System.Func<IEnumerable<string>> getSelectSqlPartFunc)
        {
            var result = base.CreateSqlGeneratorResultForModel(model, getSelectSqlPartFunc);

            ApplyFilterSection(model.SaleVoucherPaymentFilterSectionModel, result);

            ApplyFilterSection(model.SaleVoucherTypeFilterSectionModel, result);

            ApplyFilterSection(model.EkasaStatusFilterSectionModel, result);

            return result;
        }

        protected override IEnumerable<string> CreateJoinStatementsForSummaryModel(FilterQueryTableInfo tableInfo, FilterQueryTableInfo documentItemInfo)
        {
            foreach (var joinStatement in base.CreateJoinStatementsForSummaryModel(tableInfo, documentItemInfo))
            {
                yield return joinStatement;
            }

            // LEFT JOIN keeps vouchers that have no Ekasa row; a voucher with several payment rows
            // yields one joined row per payment.
            var ekasaTableInfo = GetEkasaTableInfo();
            yield return @$"LEFT JOIN {ekasaTableInfo.TableName} AS {ekasaTableInfo.TableAlias} ON ({tableInfo.TableAlias}.EkasaGuid={ekasaTableInfo.TableAlias}.Guid)";

            var paymentTableInfo = GetPaymentTableInfo();
            yield return @$"LEFT JOIN {paymentTableInfo.TableName} AS {paymentTableInfo.TableAlias} ON ({tableInfo.TableAlias}.Guid={paymentTableInfo.TableAlias}.SaleVoucherGuid)";
        }

        protected override void InitializeAgendaFilterParams<TFilterSectionModel>(ISaleVoucherFilterSectionSqlGeneratorParams filterParams, TFilterSectionModel filterSectionModel, SaleVoucherAgendaFilterSqlGeneratorResult agendaFilterSqlGeneratorResult)
        {
            // The base initialization runs first. The two flags are copied as values, so later
            // changes to the result's flags do not reach this params object.
            base.InitializeAgendaFilterParams(filterParams, filterSectionModel, agendaFilterSqlGeneratorResult);

            filterParams.EkasaTableInfo = GetEkasaTableInfo();
            filterParams.IsJoinToEkasaGenerated = agendaFilterSqlGeneratorResult.IsJoinToEkasaGenerated;

            filterParams.PaymentTableInfo = GetPaymentTableInfo();
            filterParams.IsJoinToPaymentGenerated = agendaFilterSqlGeneratorResult.IsJoinToPaymentGenerated;
        }

        protected override ISaleVoucherFilterSectionSqlGeneratorParams CreateFilterSectionParamsInstance<TFilterSectionModel>()
        {
            return new SaleVoucherFilterSectionSqlGeneratorParams<TFilterSectionModel>();
        }

        protected override FilterQueryTableInfo GetDocumentItemTableInfo()
        {
            // Needs the provider's connection to be a SQLiteConnection; otherwise the cast throws.
            return new FilterQueryTableInfo(((SQLiteConnection)Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection).GetMapping<SaleVoucherItem>().TableName);
        }

        protected override string GetTotalPricePropertyName()
        {
            // Unlike the order and invoice generators, sale vouchers use the VAT-inclusive total.
            return "TotalPriceWithVAT";
        }

        protected override IEnumerable<string> GetDocumentSqlSelectPartColumns(FilterQueryTableInfo tableInfo)
        {
            foreach (var column in base.GetDocumentSqlSelectPartColumns(tableInfo))
            {
                yield return column;
            }

            yield return tableInfo.GetColumnWithAlias("SaleVoucherType");
            yield return tableInfo.GetColumnWithAlias("RefundDocumentType");
            // EkasaGuid is selected only when the fiscal module is supported; otherwise the column
            // is absent from the select.
            if (AppFeatureDetection.IsFiscalModuleSupported)
            {
                yield return tableInfo.GetColumnWithAlias("EkasaGuid");
            }
        }

        protected override IEnumerable<string> GetSelectSqlPartColumnsForSummary(FilterQueryTableInfo tableInfo, FilterQueryTableInfo documentItemTableInfo)
        {
            // The base is not called, so these three columns fully replace the base summary
            // columns.
            yield return $" {tableInfo.TableAlias}.TotalPriceWithVAT AS TotalPrice ";
            // TotalVat adds the three VAT price columns; for example, 21 + 10 + 0 gives 31.
            yield return $" ({tableInfo.TableAlias}.PriceHighVAT + {tableInfo.TableAlias}.PriceLowVAT + {tableInfo.TableAlias}.PriceThirdVAT) AS TotalVat ";
            yield return $" {tableInfo.TableAlias}.SaleVoucherType AS DocumentType ";
        }

        /// <summary>
        /// Both table infos are built from fixed table names on each call, without an explicit
        /// alias.
        /// </summary>
        FilterQueryTableInfo GetEkasaTableInfo()
        {
            return new FilterQueryTableInfo("SaleVoucherEkasa");
        }

        FilterQueryTableInfo GetPaymentTableInfo()
        {
            return new FilterQueryTableInfo("SaleVoucherPayment");
        }
    }
}
