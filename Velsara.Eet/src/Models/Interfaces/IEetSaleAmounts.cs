/*
 * Adds the overall sale total to the partial, per-category amounts.
 */
namespace Velsara.Eet.Models.Interfaces
{
    public interface IEetSaleAmounts : IEetPartialSaleAmounts
    {
        decimal? SaleTotalAmount { get; set; }
    }
}
