using Pohoda.Core.DataModels.GeneralListItems;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Localized
{
    /// <summary>
    /// Country list service. The list keeps the order of the input file, and the first item is
    /// always an empty entry, so an index of 0 means no country was chosen.
    /// </summary>
    public  interface ICountryService
    {
        /// <summary>
        /// Metoda, která vrátí seznam států jako seznam
        /// s uloženým pořadím ve vtupním souboru
        /// </summary>
        /// <returns>Seznamu států a také prázdný záznam jako první prvek</returns>
        Task<List<Country>> GetOrderedCountryList();
    }
}
