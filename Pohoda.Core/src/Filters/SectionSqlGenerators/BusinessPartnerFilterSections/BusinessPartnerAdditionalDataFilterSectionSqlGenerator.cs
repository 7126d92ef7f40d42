/*
 * Builds the WHERE fragment for the business partner group, key and note filter.
 * GenerateWhereSqlPart passes the lazily yielded conditions from the private iterator to
 * BasicSqlGenerator.CreateAndStatement, so the model fields are checked only when that sequence is
 * enumerated.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    /// <summary>
    /// Filters partners by group, key and note; every filled field must match, so the parts are
    /// combined with AND.
    /// </summary>
    public class BusinessPartnerAdditionalDataFilterSectionSqlGenerator
        : FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAdditionalDataFilterSectionModel>,
            BusinessPartnerAdditionalDataFilterSectionModel
            , FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Only the params shape the fragment. With Group "VIP", Key blank and Message "late", the
        /// AND joins two conditions: one on Groups and one on Message.
        /// </summary>
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAdditionalDataFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // An AND over an empty sequence means no field was filled and no condition is added.
            return BasicSqlGenerator.CreateAndStatement(CreateBusinessPartnerAdditionalDataAndStatementCondition(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Conditions are yielded in the fixed order group, key, note, and each reads its value
        /// from the same section model through a lambda.
        /// </summary>
        private IEnumerable<SqlFragment> CreateBusinessPartnerAdditionalDataAndStatementCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerAdditionalDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Whitespace-only input is skipped here so a blank field never becomes a substring
            // match on spaces.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Group.IsNullOrWhiteSpace())
            {
                // The Groups column is matched by containment, so a search for "VIP" also matches
                // a row whose Groups text merely includes "VIP".
                yield return 
                    CreateConditionThat()
                    .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.Groups))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Group)
                        .ApplyIfValueNotNullOrEmpty();
            }

            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Key.IsNullOrWhiteSpace())
            {
                // This is the same containment test on the Keys column, and it applies
                // independently of the group condition.
                yield return 
                    CreateConditionThat()
                        .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.Keys))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Key)
                        .ApplyIfValueNotNullOrEmpty();
            }

            if (!filterSectionSqlGeneratorParams.FilterSectionModel.Message.IsNullOrWhiteSpace())
            {
                // The note field of the model is Message, and it is searched in the Message
                // column, again by containment.
                yield return 
                    CreateConditionThat()
                        .Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(BusinessPartner.Message))
                        .Contains()
                        .ValueAsExpr(()=>filterSectionSqlGeneratorParams.FilterSectionModel.Message)
                        .ApplyIfValueNotNullOrEmpty();
            }
            
        }
    }
}
