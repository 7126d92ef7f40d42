/*
 * Turns the issued-offer status checkboxes into one WHERE fragment, where each ticked status
 * becomes an "OfferStatus = parameter" test and the tests are joined with OR. That OR group is
 * then passed through the base class's AND step. With no box ticked it returns a condition that
 * matches nothing. With every box ticked it yields no condition at all. The Unfinished status is
 * split by the offer's DateTo compared with today. Join and group-by parts keep the base defaults.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Filters.SqlGenerators;
using Pohoda.Core.Services;
using MvvmCross;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// SQL generátor pro sekci stavu vystavených nabídek.
    /// </summary>
    public class IssuedOfferStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<IssuedOfferStatusFilterSectionModel>, IssuedOfferStatusFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Yielded when no status is ticked, so the section then matches no rows instead of
        /// dropping the status restriction.
        /// </summary>
        private readonly SqlFragment alwaysFalseExpression = new SqlFragment("0 = 1");

        /// <summary>
        /// Called first by the base GenerateSql; the " AND " left operator is only set when the
        /// returned fragment has non-blank SQL.
        /// </summary>
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<IssuedOfferStatusFilterSectionModel> filterSectionSqlGeneratorParams, DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateAndStatement(CreateWhereSqlAndParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Produces a single AND operand, the status OR group, so the AND wrapper receives exactly
        /// one part.
        /// </summary>
        private IEnumerable<SqlFragment> CreateWhereSqlAndParts(DocumentFilterSectionSqlGeneratorParams<IssuedOfferStatusFilterSectionModel> generatorParams)
        {
            yield return GenerateIssuedOfferStatusWherePart(generatorParams);
        }

        private SqlFragment GenerateIssuedOfferStatusWherePart(DocumentFilterSectionSqlGeneratorParams<IssuedOfferStatusFilterSectionModel> generatorParams)
        {
           return BasicSqlGenerator.CreateOrStatement(CreateIssuedOfferStatusWhereSqlOrParts(generatorParams));
        }

        private IEnumerable<SqlFragment> CreateIssuedOfferStatusWhereSqlOrParts(DocumentFilterSectionSqlGeneratorParams<IssuedOfferStatusFilterSectionModel> generatorParams)
        {
            // All seven flags are false, so a fragment that is never true is emitted and no
            // per-status tests are built.
            if(!generatorParams.FilterSectionModel.ShowFinished && !generatorParams.FilterSectionModel.ShowPartiallyFinished && !generatorParams.FilterSectionModel.ShowPermanentDocument && !generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate && !generatorParams.FilterSectionModel.ShowUnfinished && !generatorParams.FilterSectionModel.ShowSentForApproval && !generatorParams.FilterSectionModel.ShowRejected) {
                yield return alwaysFalseExpression;
                yield break;
            }

            // All seven flags are true. The two Unfinished branches below together cover every
            // Unfinished row, so the filter would pass every status anyway and no fragment is
            // yielded.
            if(generatorParams.FilterSectionModel.ShowFinished && generatorParams.FilterSectionModel.ShowPartiallyFinished && generatorParams.FilterSectionModel.ShowPermanentDocument && generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate && generatorParams.FilterSectionModel.ShowUnfinished && generatorParams.FilterSectionModel.ShowRejected && generatorParams.FilterSectionModel.ShowSentForApproval) {
                yield break;
            }

            // Each flag is checked on its own, and the ORed tests follow the order of these
            // checks.
            if(generatorParams.FilterSectionModel.ShowFinished) {
                yield return CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.Finished);
            }

            if(generatorParams.FilterSectionModel.ShowPartiallyFinished) {
                yield return CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.PartiallyFinished);
            }

            if(generatorParams.FilterSectionModel.ShowPermanentDocument) {
                yield return CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.PermanentDocument);
            }

            if(generatorParams.FilterSectionModel.ShowRejected) {
                yield return CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.Rejected);
            }

            if(generatorParams.FilterSectionModel.ShowSentForApproval) {
                yield return CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.SentForApproval);
            }

            // Unfinished offers whose DateTo is missing or not yet past. An offer whose DateTo
            // equals today lands here, because the test is >=.
            if(generatorParams.FilterSectionModel.ShowUnfinished) {
                var dateTo = CreateSqlQueryParameter(() => Mvx.IoCProvider.Resolve<IDateTimeService>().Today, "OfferDateToUnfinished");
                var dateFilterStatement = new SqlFragment($"({generatorParams.EntityTableInfo.TableAlias}.DateTo IS NULL OR  {generatorParams.EntityTableInfo.TableAlias}.DateTo >= {dateTo.Name})", dateTo);

                yield return BasicSqlGenerator.CreateAndStatement(CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.Unfinished), dateFilterStatement);
            }

            // Unfinished offers whose DateTo is strictly before today. A NULL DateTo fails the
            // comparison under SQL rules, so those offers are only matched by the branch above.
            if(generatorParams.FilterSectionModel.ShowUnfinishedAfterEndDate) {
                var dateFilterStatement = CreateConditionThat()
                    .Column(generatorParams.EntityTableInfo, "DateTo")
                    .LowerThan().ValueAsExpr(() => Mvx.IoCProvider.Resolve<IDateTimeService>().Today, "OfferDateToUnfinishedAfterEndDate")
                    .Apply();

                yield return BasicSqlGenerator.CreateAndStatement(CreateIssuedOfferStatusWhereSqlOrPart(generatorParams.EntityTableInfo, OfferStatusEnum.Unfinished), dateFilterStatement);
            }
        }

        /// <summary>
        /// The parameter name comes from the enum's name via the "G" format, for example
        /// "Finished". The base prefix is the class name without "FilterSectionSqlGenerator", which
        /// here is "IssuedOfferStatus".
        /// </summary>
        private SqlFragment CreateIssuedOfferStatusWhereSqlOrPart(FilterQueryTableInfo tableInfo, OfferStatusEnum status)
        {
            return CreateConditionThat()
                .Column(tableInfo, "OfferStatus")
                .Equal().ValueAsQueryParam(CreateSqlQueryParameter(() => status, $"{status:G}"))
                .Apply();
        }
    }
}
