/*
 * Exposes the selling price type, held as a string.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface ISellingPriceSupport
    {
        string SellingPriceType { get; set; }
    }
}
