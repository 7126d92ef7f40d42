/*
 * Converts the EET status flags into a WHERE fragment. Each checked status becomes an equality
 * test of the entity's EetStatus column against the status's integer value, with a parameter name
 * of its own, and the tests are OR-combined. When all eight flags are checked or none is, no
 * fragment is produced. The status tests are yielded in the same order as the model's properties.
 */
using System.Collections.Generic;
using Pohoda.Core.Eet;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class EetStatusFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<EetStatusFilterSectionModel>,
        EetStatusFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<EetStatusFilterSectionModel> filterSectionSqlGeneratorParams,
            DocumentFilterSectionSqlGeneratorResult filterSectionSqlGeneratorResult)
        {
            return BasicSqlGenerator.CreateOrStatement(CreateEetStatusWhereSqlParts(filterSectionSqlGeneratorParams));
        }

        /// <summary>
        /// Both early exits yield nothing. Every status checked means no restriction, and with
        /// nothing checked no condition is produced either. Otherwise each checked flag adds one
        /// fragment. For example, only ShowError and ShowWaiting give two fragments, so the OR
        /// matches rows whose EetStatus equals Error or Waiting.
        /// </summary>
        private IEnumerable<SqlFragment> CreateEetStatusWhereSqlParts(DocumentFilterSectionSqlGeneratorParams<EetStatusFilterSectionModel> generatorParams)
        {
            if((generatorParams.FilterSectionModel.ShowInvalidData)
               && (generatorParams.FilterSectionModel.ShowError)
               && (generatorParams.FilterSectionModel.ShowWaiting)
               && (generatorParams.FilterSectionModel.ShowSimplifiedMode)
               && (generatorParams.FilterSectionModel.ShowSuccessWithWarning)
               && (generatorParams.FilterSectionModel.ShowSuccess)
               && (generatorParams.FilterSectionModel.ShowDoNotSend)
               && (generatorParams.FilterSectionModel.ShowDoNotEnter))
            {
                yield break;
            }

            if ((!generatorParams.FilterSectionModel.ShowInvalidData)
                && (!generatorParams.FilterSectionModel.ShowError)
                && (!generatorParams.FilterSectionModel.ShowWaiting)
                && (!generatorParams.FilterSectionModel.ShowSimplifiedMode)
                && (!generatorParams.FilterSectionModel.ShowSuccessWithWarning)
                && (!generatorParams.FilterSectionModel.ShowSuccess)
                && (!generatorParams.FilterSectionModel.ShowDoNotSend)
                && (!generatorParams.FilterSectionModel.ShowDoNotEnter))
            {
                yield break;
            }

            if (generatorParams.FilterSectionModel.ShowInvalidData)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.InvalidData, "InvalidData");
            }
            if (generatorParams.FilterSectionModel.ShowError)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.Error, "Error");
            }
            if (generatorParams.FilterSectionModel.ShowWaiting)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.Waiting, "Waiting");
            }
            if (generatorParams.FilterSectionModel.ShowSimplifiedMode)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.SimplifiedMode, "SimplifiedMode");
            }
            if (generatorParams.FilterSectionModel.ShowSuccessWithWarning)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.SuccessWithWarning, "SuccessWithWarning");
            }
            if (generatorParams.FilterSectionModel.ShowSuccess)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.Success, "Success");
            }
            if (generatorParams.FilterSectionModel.ShowDoNotSend)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.DoNotSend, "DoNotSend");
            }
            if (generatorParams.FilterSectionModel.ShowDoNotEnter)
            {
                yield return CreateEetStatusWhereSqlOrPart(generatorParams.EntityTableInfo, DocumentEetStatusEnum.DoNotEnter, "DoNotEnter");
            }
        }

        /// <summary>
        /// The enum is cast to int for comparison with the EetStatus column. Each caller passes a
        /// different name, so the fragments of one OR carry distinct parameter names.
        /// </summary>
        private SqlFragment CreateEetStatusWhereSqlOrPart(FilterQueryTableInfo tableInfo, DocumentEetStatusEnum eetStatus, string paramName)
        {
            return CreateConditionThat().Column(tableInfo, "EetStatus").Equal().ValueAsExpr(() => (int)eetStatus, paramName).Apply();
        }
    }
}
