/*
 * Generic base that turns a section's AmountFrom/AmountTo range into AND-joined WHERE fragments.
 * The agenda type is resolved from the top parent view model through IoC services. The two item
 * template transfer agendas filter on PurchasePrice. Every other agenda filters on UnitPrice or,
 * when a selling price id is set, uses a subquery over ItemTemplateSellingPrice. Both paths first
 * check that at least one bound is set, and that check runs the SetEntityTableInfoIfNeeded hook so
 * subclasses can swap the table info before any column is referenced.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Services.FilterAgendaTypeResolver;
using Pohoda.Core.Services.ParentViewModelProvider;
using System.Collections.Generic;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public abstract class AmountFilterSectionSqlGeneratorBase<TAmountFilterSectionSqlGeneratorParams, TAmountFilterSectionModel> : FilterSectionSqlGeneratorBase<TAmountFilterSectionSqlGeneratorParams, TAmountFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
        where TAmountFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<TAmountFilterSectionModel>
        where TAmountFilterSectionModel : AmountFilterSectionModelBase
    {
        /// <summary>
        /// Hook for subclasses, called only when at least one bound has a value; the base version
        /// does nothing, so the params' existing table info is kept.
        /// </summary>
        protected virtual void SetEntityTableInfoIfNeeded(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
        }

        protected override SqlFragment GenerateWhereSqlPart(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateAndStatement(ChooseCondition(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> ChooseCondition(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // GetAgendaType resolves the services and view model again on each call, so this test
            // may look them up twice.
            if (GetAgendaType() == FilterAgendaTypeEnum.ItemTemplateTransferForExpenseCashTransaction || GetAgendaType() == FilterAgendaTypeEnum.ItemTemplateTransferForReceivedInvoice)
            {
                return CreatePurchasePriceCondition(filterSectionSqlGeneratorParams);
            }

            return CreateAmountCondition(filterSectionSqlGeneratorParams);
        }

        private static FilterAgendaTypeEnum GetAgendaType()
        {
            // With no top parent view model the agenda type is Unknown, which leads to the amount
            // condition rather than the purchase price one.
            var topParentViewModelType = Mvx.IoCProvider.Resolve<IParentViewModelProvider>().GetTopParentViewModel()?.GetType();
            if (topParentViewModelType != null)
            {
                return Mvx.IoCProvider.Resolve<IFilterAgendaTypeResolver>().TryGetItemTemplateTransferAgendaTypeByParentViewModelType(topParentViewModelType);
            }

            return FilterAgendaTypeEnum.Unknown;
        }

        private IEnumerable<SqlFragment> CreateAmountCondition(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // With neither bound set nothing is yielded and the table info hook is not run.
            if (!HasAmountFromAndAmountToValue(filterSectionSqlGeneratorParams))
            {
                yield break;
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.SellingPriceId.IsNullOrEmpty())
            {
                // Without a selling price the lower and upper bounds become two separate UnitPrice
                // comparisons built through ApplyIfValueNotNull, unlike the selling price path
                // below, which tests HasValue itself.
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "UnitPrice").GreaterThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom).ApplyIfValueNotNull();
                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "UnitPrice").LowerThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo).ApplyIfValueNotNull();               
                yield break;
            }

            // Bound conditions are collected as literal SQL text and spliced into the subquery's
            // WHERE clause, each starting with AND.
            var condition = string.Empty;

            if(filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom.HasValue)
            {
                // Commas become periods so a culture using a decimal comma still produces a valid
                // SQL number, e.g. an AmountFrom of 12.5 printed as "12,5" yields "AND
                // (Amount>=12.5)".
                var minValueAsString = filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom.ToString().Replace(',', '.');
                condition += $" AND (Amount>={minValueAsString})";
            }

            if(filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo.HasValue)
            {
                var maxValueAsString = filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo.ToString().Replace(',', '.');
                condition += $" AND (Amount<={maxValueAsString})";
            }

            var tableAlias = filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias;

            // Single quotes are doubled so the id can sit inside a SQL string literal.
            var sellingPriceIdLiteral = filterSectionSqlGeneratorParams.FilterSectionModel.SellingPriceId.ToString().Replace("'", "''");

            // Yields, for example, "(alias.Guid IN (SELECT ItemTemplateGuid FROM
            // ItemTemplateSellingPrice WHERE (SellingPriceGuid='id') AND (Amount>=10)))", matching
            // item templates that have a price row for that selling price within the range.
            var itemTemplateGuidCurrency = $"({tableAlias}.Guid IN " + "(SELECT ItemTemplateGuid FROM ItemTemplateSellingPrice" + $" WHERE ({ nameof(ItemTemplateSellingPrice.SellingPriceGuid)}='{sellingPriceIdLiteral}')" + $"{condition}" + "))";

            yield return new SqlFragment(itemTemplateGuidCurrency);
        }

        private IEnumerable<SqlFragment> CreatePurchasePriceCondition(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            if (!HasAmountFromAndAmountToValue(filterSectionSqlGeneratorParams))
            {
                yield break;
            }

            // The transfer agendas compare PurchasePrice with each bound and ignore SellingPriceId
            // entirely.
            yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "PurchasePrice").GreaterThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom).ApplyIfValueNotNull();
            yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "PurchasePrice").LowerThanOrEqual().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo).ApplyIfValueNotNull();
        }

        private bool HasAmountFromAndAmountToValue(TAmountFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // True when either bound has a value, not only when both do.
            var hasAmountFromAndAmountToValue = filterSectionSqlGeneratorParams.FilterSectionModel.AmountFrom.HasValue || filterSectionSqlGeneratorParams.FilterSectionModel.AmountTo.HasValue;
            if (hasAmountFromAndAmountToValue)
            {
                // Runs as a side effect of the check, so a subclass's table info is in place
                // before the callers build column conditions.
                SetEntityTableInfoIfNeeded(filterSectionSqlGeneratorParams);
            }

            return hasAmountFromAndAmountToValue;
        }
    }
}
