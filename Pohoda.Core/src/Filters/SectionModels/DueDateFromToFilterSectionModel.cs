/*
 * Adds no members; it behaves exactly like its DateFromToFilterSectionModel base.
 */
using Pohoda.Core.Services;

namespace Pohoda.Core.Filters.SectionModels
{
    public class DueDateFromToFilterSectionModel : DateFromToFilterSectionModel
    {
    }
}
