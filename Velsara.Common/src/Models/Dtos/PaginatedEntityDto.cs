/*
 * Pairs a payload with its long row id.
 */
namespace Velsara.Common.Models.Dtos
{
	public class PaginatedEntityDto<TData>
	{
		public long RowId { get; set; }
		public TData Data { get; set; }
	}
}
