/*
 * Builds the payment part of a document filter's SQL. The WHERE clause ANDs together three
 * clauses: payment status, a payment-date range on the liquidation table, and payment type. A JOIN
 * to the liquidation table and a GROUP BY on the document Guid are emitted only when a payment
 * date bound is set. Each of those two is skipped when the incoming params say it was already
 * generated. When this class emits one, it sets the matching flag on the result so sections
 * sharing the query can skip it. Status clauses compare Zaplacena and DateDue against today's date
 * from IDateTimeService.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Services;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class PaymentFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel>, PaymentFilterSectionModel, DocumentWithLiquidationsFilterSectionSqlGeneratorResult<DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>, DocumentWithLiquidationsAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Matches no row; it is used when no payment status is ticked, so an empty status
        /// selection filters out every document instead of none.
        /// </summary>
        private readonly SqlFragment alwaysFalseExpression = new SqlFragment("0 = 1");

        protected override string GenerateJoinSqlPart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams, DocumentWithLiquidationsFilterSectionSqlGeneratorResult<DocumentWithLiquidationsAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Without a date bound the liquidation table is never referenced, so no join is
            // needed; if the params report the join already exists, adding it again would repeat
            // the same table alias.
            if (!IsPaymentDateFilled(generatorParams) || generatorParams.IsJoinToLiquidationGenerated)
                return null;

            // Recorded on the result so other sections building the same query can see the join is
            // present.
            filterSectionSqlGeneratorResult.IsJoinToLiquidationGenerated = true;

            // Links each document to its liquidation rows by InvoiceGuid; a document with several
            // liquidations yields several rows, which GenerateGroupBySqlPart collapses back to one
            // per document.
            return $"JOIN {generatorParams.LiquidationTableInfo.TableName} AS {generatorParams.LiquidationTableInfo.TableAlias} ON ({generatorParams.EntityTableInfo.TableAlias}.Guid={generatorParams.LiquidationTableInfo.TableAlias}.InvoiceGuid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> filterSqlGeneratorParams, DocumentWithLiquidationsFilterSectionSqlGeneratorResult<DocumentWithLiquidationsAgendaFilterSqlGeneratorResult> result)
        {
            // The three clauses are ANDed, so a document must satisfy status, date and type
            // together.
            return CreateWhereSqlAndParts(filterSqlGeneratorParams).CreateAndStatement();
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            yield return GeneratePaymentStatusWherePart(generatorParams);
            yield return GeneratePaymentDateWherePart(generatorParams);
            yield return GeneratePaymentTypeWherePart(generatorParams);
        }

        private SqlFragment GeneratePaymentStatusWherePart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            return CreatePaymentStatusWhereSqlOrParts(generatorParams).CreateOrStatement();
        }

        private IEnumerable<SqlFragment> CreatePaymentStatusWhereSqlOrParts(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            // No status ticked: the OR collapses to the single always-false fragment.
            if (!generatorParams.FilterSectionModel.ShowOverdue && !generatorParams.FilterSectionModel.ShowPaid && !generatorParams.FilterSectionModel.ShowUnpaid)
            {
                yield return alwaysFalseExpression;
                yield break;
            }

            bool areAllPaymentStatusesChecked = generatorParams.FilterSectionModel.ShowOverdue
                                                && generatorParams.FilterSectionModel.ShowPaid
                                                && generatorParams.FilterSectionModel.ShowUnpaid;

            // Paid, overdue and unpaid together cover every document, so no status condition is
            // yielded.
            if (areAllPaymentStatusesChecked)
                yield break;

            // Paid branch: a Zaplacena equality built from ShowPaid and passed to
            // ApplyIfValueIs(true), making it conditional on ShowPaid being ticked.
            yield return CreateConditionThat()
                         .Column(generatorParams.EntityTableInfo, "Zaplacena")
                         .Equal().ValueAsExpr(() => generatorParams.FilterSectionModel.ShowPaid, null)
                         .ApplyIfValueIs(true);

            // Overdue means not paid with DateDue before today; with today as day 10, an unpaid
            // document due day 9 matches here, while one due day 10 belongs to the unpaid branch.
            if (generatorParams.FilterSectionModel.ShowOverdue)
            {
                var today = MvvmCross.Mvx.IoCProvider.Resolve<IDateTimeService>().Today;

                // Parameter names here differ from those in the unpaid branch, since both branches
                // can be emitted into the same OR statement.
                var paymentPaidEqualFalseCondition = CreateConditionThat()
                                                     .Column(generatorParams.EntityTableInfo, "Zaplacena")
                                                     .Equal().ValueAsExpr(() => false, "ShowOverdueFalse")
                                                     .Apply();

                var overdueDateDueLowerThanTodayCondition = CreateConditionThat()
                                                                .Column(generatorParams.EntityTableInfo, "DateDue")
                                                                .LowerThan()
                                                                .ValueAsExpr(() => today, "OverdueDueDateToday")
                                                                .Apply();

                yield return new SqlFragment[] { paymentPaidEqualFalseCondition, overdueDateDueLowerThanTodayCondition }.CreateAndStatement();
            }

            // Unpaid means not paid with DateDue on or after today, the complement of overdue
            // among unpaid documents, so ticking both overdue and unpaid covers every unpaid
            // document.
            if (generatorParams.FilterSectionModel.ShowUnpaid)
            {
                var today = MvvmCross.Mvx.IoCProvider.Resolve<IDateTimeService>().Today;

                var paymentPaidEqualFalseCondition = CreateConditionThat()
                                                     .Column(generatorParams.EntityTableInfo, "Zaplacena")
                                                     .Equal().ValueAsExpr(() => false, "ShowUnpaidFalse")
                                                     .Apply();

                var unpaidDateDueGreaterThanOrEqualToTodayCondition = CreateConditionThat()
                                                                      .Column(generatorParams.EntityTableInfo, "DateDue")
                                                                      .GreaterThanOrEqual()
                                                                      .ValueAsExpr(() => today,
                                                                                   "ShowUnpaidDueDateToday")
                                                                      .Apply();

                yield return new SqlFragment[] { paymentPaidEqualFalseCondition, unpaidDateDueGreaterThanOrEqualToTodayCondition }.CreateAndStatement();
            }
        }

        private SqlFragment GeneratePaymentDateWherePart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            // Filters on the liquidation row's Date, so it relies on the join from
            // GenerateJoinSqlPart, which is gated by the same date-filled test.
            return CreateConditionThat()
                   .Column(generatorParams.LiquidationTableInfo, "Date")
                   .InDateRange(() => generatorParams.FilterSectionModel.DateFromToFilter.DateFrom,
                                () => generatorParams.FilterSectionModel.DateFromToFilter.DateTo)
                   .Apply();
        }

        private SqlFragment GeneratePaymentTypeWherePart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            // Restricts by payment type only when PaymentTypeId has a value, as
            // ApplyIfValueNotNullOrEmpty is used instead of Apply.
            return CreateConditionThat()
                   .Column(generatorParams.EntityTableInfo, "PaymentTypeGuid")
                   .Equal()
                   .ValueAsExpr(() => generatorParams.FilterSectionModel.PaymentTypeId, null)
                   .ApplyIfValueNotNullOrEmpty();
        }

        protected override string GenerateGroupBySqlPart(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> filterSectionSqlGeneratorParams, DocumentWithLiquidationsFilterSectionSqlGeneratorResult<DocumentWithLiquidationsAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // Grouping is only needed when the liquidation join can multiply rows, and only once
            // across all sections of the query.
            if (filterSectionSqlGeneratorParams.IsGroupByEntityIdGenerated || !IsPaymentDateFilled(filterSectionSqlGeneratorParams))
                return null;

            filterSectionSqlGeneratorResult.IsGroupByEntityIdGenerated = true;

            // Groups by the document's own Guid column, qualified with its table alias.
            return filterSectionSqlGeneratorParams.EntityTableInfo.GetColumnWithAlias("Guid");
        }

        private bool IsPaymentDateFilled(DocumentWithLiquidationsFilterSectionSqlGeneratorParams<PaymentFilterSectionModel> generatorParams)
        {
            // Either bound alone counts as filled, giving an open-ended range.
            return generatorParams.FilterSectionModel.DateFromToFilter.DateFrom != null ||
                   generatorParams.FilterSectionModel.DateFromToFilter.DateTo != null;
        }
    }
}
