/*
 * Narrows item templates to those that can be supplied from stock, when ShowStockedItemTemplate is
 * on. The yielded fragment is the OR of four tests: a plain template with positive available
 * quantity, a complete or suite template whose stock-tracked children cover at least one unit, or
 * a template of type Text or Service, which always passes. Throughout, available quantity means
 * AvailableQuantityOnDevice minus PhReservedQuantity minus ComplaintQuantity. The complete and
 * suite test is hand-written SQL built from nested correlated subqueries over the parent-child
 * link table.
 */
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using System.Collections.Generic;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class StockedItemTemplateFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<FilterSectionSqlGeneratorParams<StockedItemTemplateFilterSectionModel>, StockedItemTemplateFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(FilterSectionSqlGeneratorParams<StockedItemTemplateFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateStockedItemTemplateCondition(filterSectionSqlGeneratorParams));
        }

#region private methods

        private IEnumerable<SqlFragment> CreateStockedItemTemplateCondition(FilterSectionSqlGeneratorParams<StockedItemTemplateFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // With the option off, no fragment is yielded.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.ShowStockedItemTemplate)
            {
                yield break;
            }

            string whereSqlStandardItemTemplate = GetSqlConditionForStandardItemTemplate(filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias);
            string whereSqlForCompleteAndSuite = GetSqlConditionForCompleteAndSuite();

            // The standard and complete/suite strings are raw SQL, so they are wrapped in a
            // fragment with no parameters.
            SqlFragment whereConditionForStockedItemTemplate = new SqlFragment(whereSqlStandardItemTemplate + " OR " + whereSqlForCompleteAndSuite);

            // Text and Service templates pass without any quantity test. The explicit parameter
            // names TypeText and TypeService keep the two bound values apart.
            SqlFragment whereTextItemTemplate = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(Core.DataModels.ItemTemplate.Type)).Equal().ValueAsExpr(() => (int)ItemTemplateTypeEnum.Text, "TypeText").Apply();
            SqlFragment whereServiceItemTemplate = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(Core.DataModels.ItemTemplate.Type)).Equal().ValueAsExpr(() => (int)ItemTemplateTypeEnum.Service, "TypeService").Apply();

            yield return BasicSqlGenerator.CreateOrStatement(whereConditionForStockedItemTemplate, whereTextItemTemplate, whereServiceItemTemplate);
        }

        private string GetSqlConditionForCompleteAndSuite()
        {
            // The outer item template row is referenced through the fixed alias it, so the query
            // this condition is placed in must alias the item template table as it.
            string itTableAlias = "it"; //it = ItemTemplate
            string itForCompleteTableAlias = "itfc"; //itfc = ItemTemplateForComplete
            string itsForCompleteTableAlias = "itfcs"; //itfcs = ItemTemplateForCompleteSuite
            string itcTableAlias = "itc"; //itc = ItemTemplateToItemTemplateChild
            string itcInTableAlias = "itcin";
            string itcSuiteTableAlias = "itcs"; //itcs = ItemTemplateToItemTemplateChildSuite
            string itcsTableAlias = "itcsc"; //itcsc = ItemTemplateToItemTemplateChildSuiteChild

            // Computes the available quantity of one child template, matched through the link row
            // itc.
            string whereSqlAvailableQuantity = $"SELECT ({itForCompleteTableAlias}.AvailableQuantityOnDevice - {itForCompleteTableAlias}.PhReservedQuantity - {itForCompleteTableAlias}.ComplaintQuantity) FROM {nameof(Core.DataModels.ItemTemplate)} AS {itForCompleteTableAlias} WHERE ({itForCompleteTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)} = {itcTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)})";
            // Reads the quantity of that child needed for one parent, from the link row that joins
            // the outer template it to the same child.
            string whereSqlAvailableQuantityTemplate = $"SELECT {itcInTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.Quantity)} FROM {nameof(Core.DataModels.ItemTemplateToItemTemplateChild)} AS {itcInTableAlias} WHERE ({itcInTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} = {itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)}) AND ({itcInTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)} = {itcTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)})";
            string whereSqlTextOrService = GetSqlConditionForTypeOfChildItemTemplate(itsForCompleteTableAlias, itcTableAlias);
            // A child is short when its available quantity divided by the needed quantity is below
            // 1.0 and it is neither Text nor Service. For example, 1 available against 2 needed
            // gives 0.5, a shortage, while 3 against 2 gives 1.5.
            string whereSql = $"((({whereSqlAvailableQuantity}) / ({whereSqlAvailableQuantityTemplate})) < 1.0)" + $" AND (({whereSqlTextOrService} <> {(int)ItemTemplateTypeEnum.Text}) AND ({whereSqlTextOrService} <> {(int)ItemTemplateTypeEnum.Service}))";
            // Returns the parent Guid when at least one of its children is short.
            string whereConditionInDirectoryPart = $"SELECT {itcTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} FROM {nameof(Core.DataModels.ItemTemplateToItemTemplateChild)} AS {itcTableAlias} WHERE {itcTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} = {itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)} AND {whereSql}";

            string whereSqlTextOrServiceSuite = GetSqlConditionForTypeOfChildItemTemplate(itsForCompleteTableAlias, itcsTableAlias);
            // Counts the parent's children that are neither Text nor Service.
            string whereConditionWhereCountItemTemplateExists = $"SELECT COUNT({itcsTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)}) FROM {nameof(Core.DataModels.ItemTemplateToItemTemplateChild)} AS {itcsTableAlias} WHERE ({itcsTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} = {itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)})" + $" AND (({whereSqlTextOrServiceSuite} <> {(int)ItemTemplateTypeEnum.Text}) AND ({whereSqlTextOrServiceSuite} <> {(int)ItemTemplateTypeEnum.Service}))";
            // Returns the parent Guid when the parent has link rows but that count is zero,
            // meaning every child is Text or Service.
            string whereConditionInDirectoryForSuitePart = $"SELECT {itcSuiteTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} FROM {nameof(Core.DataModels.ItemTemplateToItemTemplateChild)} AS {itcSuiteTableAlias} WHERE {itcSuiteTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateParentGuid)} = {itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)} AND ({whereConditionWhereCountItemTemplateExists}) = 0";

            string whereConditionCompleteOrSuite = $"((({itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Complet}) OR ({itTableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} = {(int)ItemTemplateTypeEnum.Suite}))";

            // A complete or suite template passes when none of its children is short, or when it
            // has only Text and Service children. A template with no link rows at all also passes,
            // since NOT IN over an empty subquery is true.
            return whereConditionCompleteOrSuite + " AND ((" + itTableAlias + ".Guid NOT IN (" + whereConditionInDirectoryPart + ")) OR (" + itTableAlias + ".Guid IN (" + whereConditionInDirectoryForSuitePart + ")))" + ")";
        }

        private string GetSqlConditionForStandardItemTemplate(string tableAlias)
        {
            // Example: 10 on device, 3 reserved and 2 in complaint give 5, which passes > 0.0.
            // Values of 10, 7 and 3 give 0, which fails.
            string availableQuantitySql = "(" + tableAlias + ".AvailableQuantityOnDevice" + " - " + tableAlias + "." + nameof(Core.DataModels.ItemTemplate.PhReservedQuantity) + " - " + tableAlias + "." + nameof(Core.DataModels.ItemTemplate.ComplaintQuantity) + ")";
            // Complete, suite, text and service types are excluded here because the other branches
            // of the OR handle them.
            string standardWhereCondition = $"(({availableQuantitySql} > 0.0)" + $" AND ({tableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Complet})" + $" AND ({tableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Suite})" + $" AND ({tableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Text})" + $" AND ({tableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} <> {(int)ItemTemplateTypeEnum.Service}))";

            return standardWhereCondition;
        }

        private string GetSqlConditionForTypeOfChildItemTemplate(string itForChildForServiceOrTextTableAlias, string itChildTableAlias)
        {
            // Scalar subquery that returns the Type of the child template referenced by the given
            // link alias, so the caller can compare it with the Text and Service values.
            return $"(SELECT {itForChildForServiceOrTextTableAlias}.{nameof(Core.DataModels.ItemTemplate.Type)} FROM {nameof(Core.DataModels.ItemTemplate)} AS {itForChildForServiceOrTextTableAlias} WHERE {itForChildForServiceOrTextTableAlias}.{nameof(Core.DataModels.ItemTemplate.Guid)} = {itChildTableAlias}.{nameof(Core.DataModels.ItemTemplateToItemTemplateChild.ItemTemplateChildGuid)})";
        }

#endregion
    }
}
