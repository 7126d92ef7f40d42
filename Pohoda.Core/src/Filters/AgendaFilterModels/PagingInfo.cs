/*
 * Plain skip and take record counts for one page, unchecked.
 */
namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public class PagingInfo
    {
        public int SkipCount { get; set; }

        public int TakeCount { get; set; }
    }
}
