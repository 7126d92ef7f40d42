/*
 * Builds the join, WHERE and GROUP BY parts for the center, activity and contract filter on
 * documents. A LEFT JOIN from the document to its items on MasterGuid is added only when a center
 * or activity GUID is set and the params do not already report such a join. The result is then
 * flagged as having it. The WHERE part matches each set GUID against the document header or its
 * items, and appends a contract condition. Whenever a GUID is set, the query is also grouped by
 * the document Guid, because joining items yields one row per item.
 */
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class CenterAndActivityFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<CenterAndActivityFilterSectionModel>,
        CenterAndActivityFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Returns null when another section has already generated the item join, or when neither
        /// GUID is set. In both cases no item join is added here.
        /// </summary>
        protected override string GenerateJoinSqlPart(DocumentFilterSectionSqlGeneratorParams<CenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            if (filterSectionSqlGeneratorParams.IsJoinToDocumentItemGenerated ||
                (filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty()))
            {
                return null;
            }

            // Records the join in the result. The check above reads the matching flag from the
            // params.
            filterSectionSqlGeneratorResult.IsJoinToDocumentItemGenerated = true;

            return "LEFT JOIN " +
                   filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName + " AS " + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias +
                   " ON (" + filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".Guid=" + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + ".MasterGuid)";
        }

        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<CenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult result)
        {
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<CenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // When both GUIDs are set, the code does not use the joined item alias. Each GUID must
            // match the header column or any item of the document through an EXISTS subquery keyed
            // on MasterGuid, and the two tests are ANDed. For example, a header with center X and
            // one item with activity Y matches a filter of X and Y. Each parameter is created
            // once, used twice and passed along with the fragment.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && !filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
            {
                var centerGuidParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid);
                var activityGuidParam = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid);
                string sqlPart = " ((" + filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".CentreGuid LIKE " + centerGuidParam.Name + ") OR " +
                                 "(EXISTS(SELECT NULL AS[EMPTY] FROM " + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName + " AS " + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias +
                                 " WHERE(" + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + ".CentreGuid LIKE " + centerGuidParam.Name + ") AND (" + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + ".MasterGuid = " +
                                 filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".Guid)))) AND " +
                                 " ((" + filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".ActivityGuid LIKE " + activityGuidParam.Name + ") OR" +
                                 "(EXISTS(SELECT NULL AS[EMPTY] FROM " + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableName + " AS " + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + " WHERE(" + filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + ".ActivityGuid LIKE " + activityGuidParam.Name + ") AND (" +
                                 filterSectionSqlGeneratorParams.DocumentItemTableInfo.TableAlias + ".MasterGuid = " + filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".Guid))))";

                yield return new SqlFragment(sqlPart, new List<ISqlQueryParameter> {centerGuidParam, activityGuidParam});
            }
            else
            {
                // When only the center is set, the header column or the joined item column must
                // equal the one shared parameter. This relies on the LEFT JOIN that
                // GenerateJoinSqlPart adds in this case.
                if (!filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty())
                {
                    var parameter = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid);
                    var sqlPart1 = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "CentreGuid").Equal().ValueAsQueryParam(parameter).Apply();
                    var sqlPart2 = CreateConditionThat().Column(filterSectionSqlGeneratorParams.DocumentItemTableInfo, "CentreGuid").Equal().ValueAsQueryParam(parameter).Apply();

                    yield return BasicSqlGenerator.CreateOrStatement(sqlPart1, sqlPart2);
                }
                else if (!filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
                {
                    var parameter = CreateSqlQueryParameter(() => filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid);
                    var sqlPart1 = CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "ActivityGuid").Equal().ValueAsQueryParam(parameter).Apply();
                    var sqlPart2 = CreateConditionThat().Column(filterSectionSqlGeneratorParams.DocumentItemTableInfo, "ActivityGuid").Equal().ValueAsQueryParam(parameter).Apply();

                    yield return BasicSqlGenerator.CreateOrStatement(sqlPart1, sqlPart2);
                }
            }

            // The contract condition follows the GUID branch in every case. Whether it contributes
            // anything depends on ApplyIfValueNotNullOrEmpty and the model's Contract value.
            yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, "Contract").Contains().ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.Contract).ApplyIfValueNotNullOrEmpty();
        }

        /// <summary>
        /// The GUID test is the same one GenerateJoinSqlPart uses. The grouping is added even when
        /// another section created the item join. For example, a document with three items joins to
        /// three rows and groups back to one.
        /// </summary>
        protected override string GenerateGroupBySqlPart(DocumentFilterSectionSqlGeneratorParams<CenterAndActivityFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult result)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.CenterGuid.IsNullOrEmpty() && filterSectionSqlGeneratorParams.FilterSectionModel.ActivityGuid.IsNullOrEmpty())
            {
                return null;
            }

            result.IsGroupByEntityIdGenerated = true;
            return filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias + ".Guid";
        }
    }
}
