/*
 * Gives agenda filters paging data, null until a PagingInfo is assigned.
 */
namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public abstract class PagingFilterModel
    {
        public PagingInfo PagingInfo { get; set; }
    }
}
