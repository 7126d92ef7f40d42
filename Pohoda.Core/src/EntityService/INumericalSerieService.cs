using Pohoda.Core.DataModels;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci s entitami, které slouží k rozlišení
    /// druhu dokladů určeného odstavce a dané postuvnosti obsažené v daném
    /// odstavci
    /// </summary>
    /// <typeparam name="TNumericalSeries">Typ entuity</typeparam>
    public interface INumericalSerieService<TNumericalSeries> : IRecordService<TNumericalSeries>
           where TNumericalSeries : NumericalSeriesBase
    {
        /// <summary>
        /// Metoda, která slouží k nalezení entity s odstavcem na základě zadaných parametrů
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="date">Datum</param>
        /// <param name="cashRegisterGuid">ID hlavní pokladny, ke které je odstavec vázán</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task<TNumericalSeries> FindNumericalSerieAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která slouží k nalezení a ke kontrole odstavce s daty v argumentech metody
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="date">Datum</param>
        /// <param name="cashRegisterGuid">ID hlavní pokladny, ke které je odstavec vázán</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task<CommonOperationResult<TNumericalSeries>> FindNumericalSeriesAndCheckNumberAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default(CancellationToken));
        
        /// <summary>
        /// Asynchronní metoda, která slouží k načtení všech odstavců podle zadaného druhu dokladu. Namočitě se dané odstavce
        /// načítají z databáze.
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtené odstavce z databáze</returns>
        Task<List<TNumericalSeries>> GetAllEntitiesAsync(DocumentTypeEnum documentType, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Asynchronní metoda, která slouží k načtení jak informací i odstavci a k danému odstavci
        /// i doku prvku tohoto odstavce. Danný doklad prvku v odstavci je následovník pro 
        /// dané období, hlavní pokladnu, a k daného druhu dokladu. Nakonec se ze zadaného
        /// čísla dokladu odstraní prefix. 
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="date">Datum, ke kterému chcem načíst doklad a odstavec</param>
        /// <param name="cashRegisterGuid">Hlavní pokladna</param>
        /// <param name="token">Cancellation token pro asynchroní operace</param>
        /// <returns>Informace o dokladu, o odstavci a řadu dokladu v odstavci</returns>
        Task<CommonOperationResult<TNumericalSeries>> GetNumericalSeriesAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k odstranění odstavců podle zadaných ID
        /// odstavců
        /// </summary>
        /// <param name="numericalSeriesIds">ID odstavců na odstranění</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteNumericalSeriesAsync(IEnumerable<Guid> numericalSeriesIds, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k získání dalšího čísla dokladu
        /// pro datum, hlavní pokladnu a druh, definovaném v argumentu 
        /// dané metody
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="date">Datum</param>
        /// <param name="cashRegisterGuid">Hlavní pokladna ke které je odstavec vázaný</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Následující číslo dokladu</returns>
        Task<CommonOperationResult<String>> GetNextDocumentNumberAsync(DocumentTypeEnum documentType, DateTime date, Guid? cashRegisterGuid, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k odstranění odstavců a k nahrazení odstavců
        /// </summary>
        /// <param name="numericalSeriesList">Seznam odstavců, které se mají uložit do databáze</param>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task DeleteAllNumericalSeriesAndInsertNewOnesAsync(IList<TNumericalSeries> numericalSeriesList, DocumentTypeEnum documentType, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Metoda, která kontroluje, jestli v databázi existuje odstavec vyhovující zadaném odstavci.
        /// Pokud odstavec v databázi existuje, pak hlavně informace o hlavní pokladně v odstavců se 
        /// aktualizuje na hodnotu hlavní pokladny v zadaném odstavci. Následně se údaje ukládají do databáze na základě daného následovníka.
        /// Pokud ale daný odstavec neexistuje v databázi, pak se najde následovník daného odstavce(odstavec s daným druhem, datum a hlavní pokladnou)
        /// a k následovíkovi se doplní následovník daného odtavce. V neposlední řadě
        /// metoda nahradí hodnotu následujícího dokladu na hodnotu následujícího dokladu,
        /// která je definována v odstavci.Po doplnění hodnoty se dané informace uloží do
        /// databáze.
        /// </summary>
        /// <param name="documentType">Druh dokladu</param>
        /// <param name="numericalSeries">Odstavec k uložení</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task InsertOrUpdateNumericalSeriesAsync(DocumentTypeEnum documentType, TNumericalSeries numericalSeries, CancellationToken token = default(CancellationToken));
    }
}
