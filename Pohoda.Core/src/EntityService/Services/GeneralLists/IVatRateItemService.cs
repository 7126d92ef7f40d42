using Pohoda.Core.DataModels.GeneralListItems;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.GeneralLists
{
    /// <summary>
    /// Service for VAT rate items. The overloads differ in where the data comes from: database
    /// tables, or the list already held in the app session.
    /// </summary>
    public interface IVatRateItemService
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k načtení seznamu položek
        /// daně z přidané hodnoty z tabulek, kde jsou o těchto 
        /// položkách informace
        /// </summary>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtený seznam položek daně z přidané hodnoty</returns>
        Task<List<VatRateItem>> GetVatRateItemsAsync(CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k načtení seznamu položek
        /// daně z přidané hodnoty z tabulek, které vyhovují datumu, které je argumentem metody.
        /// </summary>
        /// <param name="vateRateFrom">Platnost položek ke dni</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtený seznam položek daně z přidané hodnoty</returns>
        Task<List<VatRateItem>> GetVatRateItemsAsync(DateTime vateRateFrom, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která načítá data ze statické proměnné se seznamem položek sazby daně z přidané hodnoty
        /// </summary>
        /// <param name="vateRateFrom">Platnost položek ke dni</param>
        List<VatRateItem> GetVatRateItemsFromAppSession(DateTime vateRateFrom);


        /// <summary>
        /// True when the third VAT rate exists on the given date. Callers should check this before
        /// offering that rate for a document dated on that day.
        /// </summary>
        bool IsThirdVatRateValid(DateTime date);
    }
}
