using Pohoda.Core.DataModels.GeneralListItems;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Localized
{
    /// <summary>
    /// Country list service. The list keeps the order of the input file and holds countries only:
    /// a list that offers "no country" adds that entry itself.
    /// </summary>
    public  interface ICountryService
    {
        /// <summary>
        /// Metoda, která vrátí seznam států jako seznam
        /// s uloženým pořadím ve vtupním souboru
        /// </summary>
        /// <returns>Seznam států</returns>
        Task<List<Country>> GetOrderedCountryList();
    }
}
