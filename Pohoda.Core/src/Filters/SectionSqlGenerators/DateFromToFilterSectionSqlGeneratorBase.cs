/*
 * Abstract base for document filters that keep rows whose date column falls between DateFrom and
 * DateTo of the section model. A derived class supplies only DatePropertyName. This base then
 * builds the range condition on that column of the entity table and rejects a null column name
 * when the where part is generated.
 */
using System.Linq.Expressions;
using Pohoda.Core.Filters.AgendaFilterSqlGenerators.Results;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Builders;
using Pohoda.Core.Filters.SectionSqlGenerators.Params;
using Pohoda.Core.Filters.SectionSqlGenerators.Results;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public abstract class DateFromToFilterSectionSqlGeneratorBase<TDateFromToFilterSectionModel> : FilterSectionSqlGeneratorBase<DocumentFilterSectionSqlGeneratorParams<TDateFromToFilterSectionModel>, TDateFromToFilterSectionModel, DocumentFilterSectionSqlGeneratorResult, DocumentAgendaFilterSqlGeneratorResult>
        where TDateFromToFilterSectionModel : DateFromToFilterSectionModel
    {
        /// <summary>
        /// This must name a date column of the entity table, and it is read on every call to
        /// GenerateWhereSqlPart.
        /// </summary>
        protected abstract string DatePropertyName { get; }

        protected override SqlFragment GenerateWhereSqlPart(DocumentFilterSectionSqlGeneratorParams<TDateFromToFilterSectionModel> generatorParams, DocumentFilterSectionSqlGeneratorResult result)
        {
            // The check happens here, when the where part is generated, rather than at
            // construction, so a missing override only fails once a filter is run.
            if (DatePropertyName == null)
            {
                throw new System.ArgumentNullException(nameof(DatePropertyName), $"{nameof(DatePropertyName)} cannot be null.");
            }

            // The dates are passed as lambdas, so they are read from the section model's
            // DateFromToFilter when InDateRange is built.
            return CreateConditionThat().Column(generatorParams.EntityTableInfo, DatePropertyName).InDateRange(() => generatorParams.FilterSectionModel.DateFromToFilter.DateFrom, () => generatorParams.FilterSectionModel.DateFromToFilter.DateTo).Apply();
        }
    }
}
