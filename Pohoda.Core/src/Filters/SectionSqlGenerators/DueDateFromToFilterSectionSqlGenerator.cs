/*
 * Date-range filter that applies the shared from/to date logic to the document's DateDue column.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.SectionModels;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    public class DueDateFromToFilterSectionSqlGenerator : DateFromToFilterSectionSqlGeneratorBase<DueDateFromToFilterSectionModel>
    {
        protected override string DatePropertyName { get => nameof(IDocumentWithLiquidations.DateDue); }
    }
}
