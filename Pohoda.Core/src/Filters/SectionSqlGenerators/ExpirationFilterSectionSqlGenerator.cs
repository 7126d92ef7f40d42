/*
 * Restricts registration-number results by expiration date for item templates. Nothing is
 * generated when the section is hidden, read-only or set to the empty choice. Otherwise the ANDed
 * fragments limit rows to batch-type templates. They then either require a missing expiration date
 * or require one within the section's date range.
 */
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;
using Pohoda.Core.Providers;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class ExpirationFilterSectionSqlGenerator : FilterSectionSqlGeneratorBase<RegistrationNumberTransferSectionSqlGeneratorParams<ExpirationFilterSectionModel>, ExpirationFilterSectionModel, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult>, AgendaFilterSqlGeneratorResult>
    {
        protected override SqlFragment GenerateWhereSqlPart(RegistrationNumberTransferSectionSqlGeneratorParams<ExpirationFilterSectionModel> filterSectionSqlGeneratorParams, FilterSectionSqlGeneratorResult<AgendaFilterSqlGeneratorResult> filterSectionSqlGeneratorResult)
        {
            // All yielded fragments must hold together.
            return BasicSqlGenerator.CreateAndStatement(CreateConditionParts(filterSectionSqlGeneratorParams));
        }

        private IEnumerable<SqlFragment> CreateConditionParts(RegistrationNumberTransferSectionSqlGeneratorParams<ExpirationFilterSectionModel> filterSectionSqlGeneratorParams)
        {
            // A hidden or non-editable section adds no condition, whatever its selection.
            if (!filterSectionSqlGeneratorParams.FilterSectionModel.IsVisible ||
                !filterSectionSqlGeneratorParams.FilterSectionModel.IsEditable)
            {
                yield break;
            }

            if (filterSectionSqlGeneratorParams.FilterSectionModel.SelectedExpirationDate == ExpirationDateEnum.EmptyValue)
            {
                yield break;
            }

            // Resolves the database provider from the MvvmCross IoC container only to read the
            // table name mapped for ItemTemplate. The fragment below uses the alias this
            // FilterQueryTableInfo produces, so the query it is added to must expose the template
            // table under that alias.
            var itemTemplateTableInfo = new FilterQueryTableInfo(MvvmCross.Mvx.IoCProvider.Resolve<IDatabaseProvider>().Connection.GetMapping<ItemTemplate>().TableName);
            // Any expiration choice restricts results to templates whose registration type is
            // Batch, the only type with expirations.
            var filterBySelectedTemplateType = $"{itemTemplateTableInfo.TableAlias}.{nameof(ItemTemplate.RegistrationNumberType)}={(int) Pohoda.Core.DataModels.Enums.RegistrationNumberType.Batch}";
            yield return new SqlFragment(filterBySelectedTemplateType);

            // The "without expiration date" choice keeps only rows whose date column is null; no
            // range applies.
            if (filterSectionSqlGeneratorParams.FilterSectionModel.SelectedExpirationDate == ExpirationDateEnum.WithoutExpirationDate)
            {
                yield return new SqlFragment($"{filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.{nameof(RegistrationNumber.ExpirationDate)} IS NULL");
            }
            else
            {
                // Any other choice first excludes rows without a date, then bounds the date by
                // DateFrom and DateTo of the section's date filter.
                yield return new SqlFragment($"{filterSectionSqlGeneratorParams.EntityTableInfo.TableAlias}.{nameof(RegistrationNumber.ExpirationDate)} IS NOT NULL");

                yield return CreateConditionThat().Column(filterSectionSqlGeneratorParams.EntityTableInfo, nameof(RegistrationNumber.ExpirationDate))
                    .InDateRange(() => filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateFrom, () => filterSectionSqlGeneratorParams.FilterSectionModel.DateFromToFilter.DateTo)
                    .Apply();
            }
            
        }
    }
}
