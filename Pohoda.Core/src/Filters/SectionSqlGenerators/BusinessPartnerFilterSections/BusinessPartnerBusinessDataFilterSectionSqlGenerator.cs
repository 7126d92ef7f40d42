/*
 * Builds the WHERE fragment for the business partner filter section that tests the Number and
 * Contract columns of the partner table. GenerateWhereSqlPart hands straight to a dispatcher that
 * picks one builder from the section model's BusinessDataSearchType. Each builder composes
 * conditions through the base class's CreateConditionThat chain and joins them with
 * BasicSqlGenerator. Only the Empty, Number and Contract modes read the NumberOrContract search
 * text; the other modes test only whether each column is filled or empty. The result object passed
 * to GenerateWhereSqlPart is not used here.
 */
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels.BusinessPartnerSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Velsara.Common.Extensions;
using Pohoda.Core.Filters.Enums;

namespace Pohoda.Core.Filters.SectionSqlGenerators.BusinessPartnerFilterSections
{
    public class BusinessPartnerBusinessDataFilterSectionSqlGenerator: FilterSectionSqlGeneratorBase<BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel>, BusinessPartnerBusinessDataFilterSectionModel, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult>, BusinessPartnerAgendaFilterSqlGeneratorResult>
    {
        /// <summary>
        /// Ignores the result object and returns whatever fragment the selected mode builds, which
        /// is null in Empty mode when no text is given.
        /// </summary>
        protected override SqlFragment GenerateWhereSqlPart(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<BusinessPartnerAgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            return CreateBusinessPartnerBusinessDataCondition(filterSectionSqlGeneratorParams);
        }

        /// <summary>
        /// Compares BusinessDataSearchType against six enum values in turn. Any value not matched,
        /// including WithoutNumberAndContract, falls through to the final builder, which requires
        /// both columns to be empty.
        /// </summary>
        private SqlFragment CreateBusinessPartnerBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.Empty)
            {
                return CreateEmptyBusinessDataCondition(filterSectionSqlGeneratorParams);

            } else if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.Number)
            {
                return CreateNumberBusinessDataCondition(filterSectionSqlGeneratorParams);

            } else if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.Contract)
            {
                return CreateContractBusinessDataCondition(filterSectionSqlGeneratorParams);

            } else if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.NumberAndContract)
            {
                return CreateNumberAndContractBusinessDataCondition(filterSectionSqlGeneratorParams);

            } else if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.WithoutNumber)
            {
                return CreateWithoutNumberBusinessDataCondition(filterSectionSqlGeneratorParams);

            } else if (filterSectionSqlGeneratorParams.FilterSectionModel.BusinessDataSearchType ==
                BusinessPartnerFilterBusinessDataSearchTypeEnum.WithoutContract)
            {
                return CreateWithoutContractBusinessDataCondition(filterSectionSqlGeneratorParams);

            }
            return CreateWithoutNumberAndContractBusinessDataCondition(filterSectionSqlGeneratorParams);
        }

        /// <summary>
        /// Empty mode places no restriction on whether the columns are filled. With blank text it
        /// returns null; otherwise it matches the text against either column. For text "123" it
        /// yields Number equal to "123" OR Contract equal to "123", so a partner whose contract is
        /// "123" matches even when its number differs.
        /// </summary>
        private SqlFragment CreateEmptyBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // Whitespace-only text counts as blank here, so it returns null before any equality
            // test is built.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract.IsNullOrWhiteSpace())
            {
                return null;
            }

            var numberStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
                .Equal()
                .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract)
                .ApplyIfValueNotNullOrEmpty();

            var contractStatement = CreateConditionThat()
               .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
               .Equal()
               .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract)
               .ApplyIfValueNotNullOrEmpty();

            // Both fragments test the same text, so OR lets either column produce the match.
            return BasicSqlGenerator.CreateOrStatement(new[]
            {
                numberStatement,
                contractStatement
            });
        }

        /// <summary>
        /// Number mode requires a partner with a number and no contract. Without text, the number
        /// test is just "filled". With text "A1" it becomes Number equal to "A1", still combined
        /// with an empty Contract. A partner with Number "A1" and any contract filled in is
        /// therefore excluded.
        /// </summary>
        private SqlFragment CreateNumberBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var numberStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
                .IsNotNullOrEmpty();

            // Replaces the filled test rather than adding to it, since an equality with non-blank
            // text already implies the column is filled.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract.IsNullOrWhiteSpace() == false)
            {
                numberStatement = CreateConditionThat()
                   .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
                   .Equal()
                   .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract)
                   .ApplyIfValueNotNullOrEmpty();
            }

            // The empty-Contract test is applied whether or not text was given.
            var emptyContractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNullOrEmpty();

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                numberStatement,
                emptyContractStatement
            });
        }

        /// <summary>
        /// Contract mode mirrors Number mode with the columns swapped: Contract must be filled, or
        /// equal to the text, and Number must be empty.
        /// </summary>
        private SqlFragment CreateContractBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var contractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNotNullOrEmpty();

            // As in Number mode, non-blank text swaps the filled test for an equality on Contract.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract.IsNullOrWhiteSpace() == false)
            {
                contractStatement = CreateConditionThat()
                   .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                   .Equal()
                   .ValueAsExpr(() => filterSectionSqlGeneratorParams.FilterSectionModel.NumberOrContract)
                   .ApplyIfValueNotNullOrEmpty();
            }

            var numberStatement = CreateConditionThat()
              .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
              .IsNullOrEmpty();

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                numberStatement,
                contractStatement
            });
        }

        /// <summary>
        /// Requires both columns to be filled. NumberOrContract is not read in this mode, so any
        /// text entered has no effect.
        /// </summary>
        private SqlFragment CreateNumberAndContractBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var contractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNotNullOrEmpty();

            var numberStatement = CreateConditionThat()
              .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
              .IsNotNullOrEmpty();

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                numberStatement,
                contractStatement
            });
        }

        /// <summary>
        /// Number empty and Contract filled; no text is involved, so this yields the same condition
        /// as Contract mode with blank text.
        /// </summary>
        private SqlFragment CreateWithoutNumberBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var emptyNumberStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
                .IsNullOrEmpty();

            var contractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNotNullOrEmpty();  

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                emptyNumberStatement,
                contractStatement
            });
        }

        /// <summary>
        /// Number filled and Contract empty, the same condition Number mode builds when the text is
        /// blank.
        /// </summary>
        private SqlFragment CreateWithoutContractBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var emptyContractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNullOrEmpty();

            var numberStatement = CreateConditionThat()
               .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
               .IsNotNullOrEmpty();

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                numberStatement,
                emptyContractStatement
            });
        }

        /// <summary>
        /// Reached for WithoutNumberAndContract and for any search type the dispatcher does not
        /// match. It keeps only partners with neither a number nor a contract.
        /// </summary>
        private SqlFragment CreateWithoutNumberAndContractBusinessDataCondition(BusinessPartnerSectionSqlGeneratorParams<BusinessPartnerBusinessDataFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            var emptyContractStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Contract)
                .IsNullOrEmpty();

            var emptyNumberStatement = CreateConditionThat()
                .Column(filterSectionSqlGeneratorParams.EntityTableInfo, GeneratorConstants.BusinessPartnerTable.Columns.Number)
                .IsNullOrEmpty();

            return BasicSqlGenerator.CreateAndStatement(new[]
            {
                emptyNumberStatement,
                emptyContractStatement
            });
        }
    }
}
