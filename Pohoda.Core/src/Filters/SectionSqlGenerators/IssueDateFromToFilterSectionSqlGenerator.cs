/*
 * Adapts the shared date-from/to section generator to the issue-date section by naming the
 * entity's "Date" column as the date property it filters on.
 */
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SqlGenerators;
using Pohoda.Core.Util;

namespace Pohoda.Core.Filters.SectionSqlGenerators
{
    /// <summary>
    /// SQL generátor pro sekci datumu vystavení.
    /// </summary>
    public class IssueDateFromToFilterSectionSqlGenerator : DateFromToFilterSectionSqlGeneratorBase<IssueDateFromToFilterSectionModel>
    {

        protected override string DatePropertyName { get { return "Date"; } }
    }
}
