/*
 * Builds the WHERE fragment for the order status section of a document filter: the status
 * checkboxes become an OR of conditions on the order table, which is then ANDed with an optional
 * payment type match. Each ticked status turns into an OrderStatus equality with a query
 * parameter. The two unfinished options both match the Unfinished status and split those rows by
 * comparing DateTo with today's date. Today's date comes from IDateTimeService, resolved through
 * the MvvmCross IoC container. The parts are produced by iterators, so nothing is built until the
 * AND and OR combiners enumerate them.
 */
using System;
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Services;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class OrderStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<
        DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel>,
        OrderStatusFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(
            DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // The result is (status OR-group) AND (payment type condition). For example, with only
            // Finished and Unfinished ticked and no payment type, the status group is (OrderStatus
            // = Finished) OR (OrderStatus = Unfinished AND DateTo not past today).
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(
            DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel> generatorParams)
        {
            yield return GenerateOrderStatusWherePart(generatorParams);
            // The payment type part is always yielded, so its fragment must stay harmless when no
            // payment type is chosen; see GeneratePaymentTypeWherePart.
            yield return GeneratePaymentTypeWherePart(generatorParams);
        }

        private SqlFragment GenerateOrderStatusWherePart(
            DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel> generatorParams)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateOrderStatusWhereSqlOrParts(generatorParams));
        }

        private IEnumerable<SqlFragment> CreateOrderStatusWhereSqlOrParts(
            DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel> generatorParams)
        {
            // The check for nothing ticked must come first: with an empty OR group the status
            // section would add no restriction and match everything instead of nothing.
            if (generatorParams.FilterSectionModel.ShowFinished == false
                && generatorParams.FilterSectionModel.ShowPartiallyFinished == false
                && generatorParams.FilterSectionModel.ShowPermanentOrder == false
                && generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate == false
                && generatorParams.FilterSectionModel.ShowUnfinished == false)
            {
                // Because this false term is ANDed with the payment type part, the whole section
                // then excludes every row, whatever payment type is set.
                yield return alwaysFalseExpression;
                yield break; // nothing selected -> nothing matches
            }

            // With all five ticked, the section yields no status parts, so every status is
            // accepted.
            if (generatorParams.FilterSectionModel.ShowFinished
                && generatorParams.FilterSectionModel.ShowPartiallyFinished
                && generatorParams.FilterSectionModel.ShowPermanentOrder
                && generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate
                && generatorParams.FilterSectionModel.ShowUnfinished)
            {
                yield break; // all selected -> no filter
            }

            // For any other mix, one OR term is yielded for each ticked option, in this fixed
            // order.
            if (generatorParams.FilterSectionModel.ShowFinished)
            {
                yield return CreateOrderStatusWhereSqlOrPart(generatorParams.EntityTableInfo,
                    OrderStatusEnum.Finished);
            }

            if (generatorParams.FilterSectionModel.ShowPartiallyFinished)
            {
                yield return CreateOrderStatusWhereSqlOrPart(generatorParams.EntityTableInfo,
                    OrderStatusEnum.PartiallyFinished);
            }

            if (generatorParams.FilterSectionModel.ShowPermanentOrder)
            {
                yield return CreateOrderStatusWhereSqlOrPart(generatorParams.EntityTableInfo,
                    OrderStatusEnum.PermanentOrder);
            }

            if (generatorParams.FilterSectionModel.ShowUnfinished)
            {
                // Today's date is passed as a delegate that resolves the date service, not as a
                // fixed value, so CreateSqlQueryParameter decides when to read it.
                SqlQueryParameter<DateTime> orderDateToUnfinishedParam = this.CreateSqlQueryParameter(() =>
                    Mvx.IoCProvider.Resolve<IDateTimeService>().Today, "OrderDateToUnfinished");

                // An unfinished order still counts as on time when it has no end date or its end
                // date is today or later, so NULL DateTo rows fall here.
                SqlFragment orderDateToUnfinishedConditionPart =
                    new(
                        $"({generatorParams.EntityTableInfo.TableAlias}.DateTo IS NULL OR  {generatorParams.EntityTableInfo.TableAlias}.DateTo >= {orderDateToUnfinishedParam.Name})",
                        orderDateToUnfinishedParam);

                yield return BasicSqlGenerator.CreateAndStatement(
                    CreateOrderStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OrderStatusEnum.Unfinished),
                    orderDateToUnfinishedConditionPart
                );
            }

            if (generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate)
            {
                // This is the complement of the Unfinished date test for non-null dates: DateTo
                // strictly before today. A NULL DateTo never satisfies the less-than test, so rows
                // without an end date never match this option.
                SqlFragment orderDateToUnfinishedAfterEndDateConditionPart =
                    CreateConditionThat()
                        .Column(generatorParams.EntityTableInfo, nameof(ReceivedOrder.DateTo))
                        .LowerThan().ValueAsExpr(() => Mvx.IoCProvider.Resolve<IDateTimeService>().Today,
                            "OrderDateToUnfinishedAfterEndDate")
                        .Apply();

                yield return BasicSqlGenerator.CreateAndStatement(
                    CreateOrderStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OrderStatusEnum.Unfinished),
                    orderDateToUnfinishedAfterEndDateConditionPart
                );
            }
        }

        /// <summary>
        /// Builds OrderStatus = parameter for one status; the parameter is named from the enum
        /// member name by the G format, e.g. "Finished".
        /// </summary>
        private SqlFragment CreateOrderStatusWhereSqlOrPart(FilterQueryTableInfo tableInfo, OrderStatusEnum status) =>
            CreateConditionThat().Column(tableInfo, nameof(ReceivedOrder.OrderStatus))
                .Equal().ValueAsQueryParam(
                    this.CreateSqlQueryParameter(() => status, $"{status:G}")
                )
                .Apply();

        private SqlFragment GeneratePaymentTypeWherePart(
            DocumentFilterSectionSqlGeneratorParams<OrderStatusFilterSectionModel> generatorParams)
        {
            // Compares PaymentTypeGuid with the selected PaymentTypeId; ApplyIfValueNotNullOrEmpty
            // makes the condition depend on that id having a value, which lets the caller yield
            // this part unconditionally.
            return CreateConditionThat().Column(generatorParams.EntityTableInfo,
                    nameof(ReceivedOrder.PaymentTypeGuid))
                .Equal().ValueAsExpr(() => generatorParams.FilterSectionModel.PaymentTypeId)
                .ApplyIfValueNotNullOrEmpty();
        }

        /// <summary>
        /// A SQL predicate that no row can satisfy, used to make an empty status selection match
        /// nothing.
        /// </summary>
        private readonly SqlFragment alwaysFalseExpression = new("0 = 1");
    }
}
