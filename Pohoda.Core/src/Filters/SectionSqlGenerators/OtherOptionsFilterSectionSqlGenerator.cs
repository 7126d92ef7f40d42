/*
 * Builds the WHERE fragment for the "other options" filter section: an optional exact match on
 * available quantity ANDed with an optional substring match on the measure unit. The shared logic
 * lives in the abstract base; subclasses choose, through TableInfoFunc, which table supplies the
 * Unit column. The quantity condition always uses the entity table alias and can be overridden to
 * change how available quantity is computed. The plain generator reads both conditions from the
 * entity table itself.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class OtherOptionsFilterSectionSqlGenerator : OtherOptionsFilterSectionSqlGeneratorBase<
        FilterSectionSqlGeneratorParams<OtherOptionsFilterSectionModel>, OtherOptionsFilterSectionModel>
    {
        /// <summary>
        /// The unit column is read from the same entity table that holds the quantity columns.
        /// </summary>
        protected override
            Func<FilterSectionSqlGeneratorParams<OtherOptionsFilterSectionModel>, FilterQueryTableInfo>
            TableInfoFunc => x => x.EntityTableInfo;
    }

    public abstract class
        OtherOptionsFilterSectionSqlGeneratorBase<TOtherOptionsFilterSectionSqlGeneratorParams,
                TOtherOptionsFilterSectionModel>
            : FilterSectionSqlGeneratorBase<TOtherOptionsFilterSectionSqlGeneratorParams,
                TOtherOptionsFilterSectionModel,
                FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>,
                AgendaFilterSqlGeneratorResult>
        where TOtherOptionsFilterSectionSqlGeneratorParams : FilterSectionSqlGeneratorParams<
            TOtherOptionsFilterSectionModel>, IFilterSectionSqlGeneratorParams
        where TOtherOptionsFilterSectionModel : OtherOptionsFilterSectionModelBase
    {
        /// <summary>
        /// Picks the table whose alias qualifies the Unit column; the quantity condition does not
        /// use it.
        /// </summary>
        protected abstract Func<TOtherOptionsFilterSectionSqlGeneratorParams, FilterQueryTableInfo> TableInfoFunc { get; }

        protected override SqlFragment GenerateWhereSqlPart(
            TOtherOptionsFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams,
            FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // When neither Quantity nor MeasureUnit is set, no parts are yielded and the AND has
            // nothing to combine.
            return BasicSqlGenerator.CreateAndStatement(CreateOtherOptionsConditionParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateOtherOptionsConditionParts(TOtherOptionsFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            // This HasValue check is what allows CreateQuantityConditionPart and its overrides to
            // read Quantity.Value without checking again.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.Quantity.HasValue)
            {
                yield return CreateQuantityConditionPart(filterSectionSqlGeneratorParams);
            }

            // A unit made only of whitespace is skipped here, so it adds no condition.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.MeasureUnit.IsNullOrWhiteSpace() == false)
            {
                // Contains makes this a substring match on the unit text, not an exact comparison.
                SqlFragment unitConditionPart = CreateConditionThat()
                    .Column(TableInfoFunc(filterSectionSqlGeneratorParams), nameof(ItemTemplate.Unit))
                    .Contains().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.MeasureUnit)
                    .ApplyIfValueNotNullOrEmpty();

                yield return unitConditionPart;
            }
        }

        protected virtual SqlFragment CreateQuantityConditionPart(TOtherOptionsFilterSectionSqlGeneratorParams filterSectionSqlGeneratorParams)
        {
            var gParams = filterSectionSqlGeneratorParams;
            string tableAlias = gParams.EntityTableInfo.TableAlias;

            // Available quantity is stock on the device minus reserved and complaint quantities.
            // For example, 10 on device, 3 reserved and 2 in complaint gives 5.
            string availableQuantityReal = $"({tableAlias}.AvailableQuantityOnDevice - {tableAlias}.PhReservedQuantity - {tableAlias}.ComplaintQuantity)";

            SqlQueryParameter<decimal> quantityParam =
                this.CreateSqlQueryParameter(() => gParams.FilterSectionModel.Quantity.Value);

            // The match is exact equality, so in the example only a filter quantity of exactly 5
            // selects the row.
            return new SqlFragment($"({availableQuantityReal} = {quantityParam.Name})", quantityParam);
        }
    }
}
