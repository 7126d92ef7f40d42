/*
 * Builds the SQL pieces that filter documents by centre, activity and contract text. When a centre
 * or activity is set, GenerateJoinSqlPart left-joins the document item table on MasterGuid, the
 * where part matches the value on the document header or on its items, and GenerateGroupBySqlPart
 * groups by the document Guid so the join does not return one row per item. Both the join and the
 * group-by are reported back through flags on the result object. The join is skipped when the
 * parameters say it already exists. The contract condition is yielded next to any centre or
 * activity condition, and all of them are ANDed.
 */
using System.Collections.Generic;
using System.Linq;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class DocumentCenterAndActivityFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<DocumentCenterAndActivityFilterSectionModel>, DocumentCenterAndActivityFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override string GenerateJoinSqlPart(DocumentFilterSectionSqlGeneratorParams<DocumentCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            // No join is needed when neither centre nor activity is set. It is also not repeated
            // when the parameters report that the document item join already exists.
            if (filterSectionSqlGeneratorParams.IsJoinToDocumentItemGenerated ||
                (filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty()))
            {
                return null;
            }

            // Records on the result that the item table is now joined under
            // DocumentItemTableInfo's alias.
            filterSectionSqlGeneratorResult.IsJoinToDocumentItemGenerated = true;
            // Each document row pairs with each of its items (item MasterGuid equals document
            // Guid), or with nulls when it has none. A document with three items therefore appears
            // three times until the group-by collapses it.
            return $"LEFT JOIN {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName} AS {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}" +
                   $" ON ({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid={filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.MasterGuid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<DocumentCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            // The yielded fragments are combined with AND, so a centre/activity condition and the
            // contract condition must both hold.
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Yields at most one centre/activity fragment, followed by the contract fragment. With
        /// only one of the two values set, the condition tests the joined item table alias. With
        /// both set, it uses EXISTS subqueries over the item table instead, so centre and activity
        /// may each be matched on the header or on any item independently.
        /// </summary>
        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<DocumentCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && !filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
            {
                // One parameter is created per value and reused in both the header test and the
                // item subquery.
                var centerGuidSqlParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid);
                var activityGuidSqlParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid);
                // Each half reads: the header column matches, or some item of this document
                // (MasterGuid = Guid) matches. Example: a header with centre C and an item with
                // activity A passes a filter for C and A, even though no single row holds both.
                string statement = $" (({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.CentreGuid LIKE {centerGuidSqlParam.Name}) OR (EXISTS(SELECT NULL AS[EMPTY] FROM {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName} AS {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias} WHERE({filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.CentreGuid LIKE {centerGuidSqlParam.Name}) AND ({filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.MasterGuid = {filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid)))) AND " +
                                   $" (({filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.ActivityGuid LIKE {activityGuidSqlParam.Name}) OR" +
                                   $"(EXISTS(SELECT NULL AS[EMPTY] FROM {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName} AS {filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias} WHERE({filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.ActivityGuid LIKE {activityGuidSqlParam.Name}) AND ({filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias}.MasterGuid = {filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid))))";
                yield return new SqlFragment(statement, new List<ISqlQueryParameter>
                {
                    centerGuidSqlParam,
                    activityGuidSqlParam
                });
            }
            else if (!filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty())
            {
                var centerGuidSqlParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid);

                // Matches when the header centre equals the value or when a joined item row
                // carries it. Non-matching item rows drop out, and the group-by still returns the
                // document once.
                var entityTableCenterCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "CentreGuid")
                    .Equal().ValueAsQueryParam(centerGuidSqlParam)
                    .Apply();

                var documentItemTableCenterCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.DocumentItemTableInfo, "CentreGuid")
                    .Equal().ValueAsQueryParam(centerGuidSqlParam)
                    .Apply();

                yield return BasicSqlGenerator.CreateOrStatement(entityTableCenterCondition, documentItemTableCenterCondition);
            }
            else if (!filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
            {
                var activityGuidSqlParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid);

                // Same header-or-joined-item test as the centre-only branch, applied to
                // ActivityGuid.
                var entityTableActivityCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ActivityGuid")
                    .Equal().ValueAsQueryParam(activityGuidSqlParam)
                    .Apply();

                var documentItemTableActivityCondition = CreateConditionThat().Column(filterSectionSqlGeneratorParams.DocumentItemTableInfo, "ActivityGuid")
                    .Equal().ValueAsQueryParam(activityGuidSqlParam)
                    .Apply();

                yield return BasicSqlGenerator.CreateOrStatement(entityTableActivityCondition, documentItemTableActivityCondition);
            }

            // Yielded in every branch, including when centre and activity are both empty.
            // ApplyIfValueNotNullOrEmpty decides whether the Contract column test contributes
            // anything.
            yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "Contract").Contains().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.Contract).ApplyIfValueNotNullOrEmpty();
        }

        protected override string GenerateGroupBySqlPart(DocumentFilterSectionSqlGeneratorParams<DocumentCenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            // Grouping uses the same condition as the join: whenever item rows are joined,
            // grouping by Guid returns each document once. The flag tells the result that grouping
            // by entity id is already in place.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
            {
                return null;
            }

            result.IsGroupByEntityIdGenerated = true;
            return $"{filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.Guid";
        }
    }
}
