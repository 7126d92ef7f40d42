/*
 * Loads the selling price list asynchronously and picks the selected entry from a list passed back
 * to it.
 */
using Pohoda.Core.DataModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    public interface ISellingPriceFilterComboItemsProvider
    {
        Task<List<SellingPrice>> GetSellingPrices();
        SellingPrice GetSelectedSellingPrice(List<SellingPrice> sellingPrices);
    }
}
