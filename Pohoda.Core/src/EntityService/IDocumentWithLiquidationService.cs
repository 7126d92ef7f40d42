using Pohoda.Core.DataModels;
using Velsara.Common.Constants.Enums;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService
{
    /// <summary>
    /// Rozhraní pro služby pro práci s doklady, které mají vlastnosti související s likvidací
    /// </summary>
    /// <typeparam name="TDocument">Typ dokladu</typeparam>
    /// <typeparam name="TLiquidation">Typ likvidace</typeparam>
    public interface IDocumentWithLiquidationService<TDocument, in TLiquidation> : IDocumentService<TDocument>, IDocumentService
        where TDocument : IAccountableDocument, new()
        where TLiquidation : ILiquidation
    {
        /// <summary>
        /// Asynchronní metoda, která slouží k otestování,
        /// jestli je zadaný doklad vyřádován
        /// </summary>
        /// <param name="document">Doklad, jehož vyřádování chceme ověřit</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>True, pokud doklad již byl vyřádován. Jinak false.</returns>
        Task<bool> IsDocumentFullyLiquidatedAsync(TDocument document, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která vrací celkovou cenu dokladu
        /// </summary>
        /// <param name="document">Doklad</param>
        /// <returns>Celková cena dokladu</returns>
        decimal GetDocumentTotalPrice(TDocument document);

        /// <summary>
        /// Asynchronní metoda, která slouží jako pomocná metoda pro synchronizaci 
        /// likvidace uskutečnitelného plnění v zahraniční měně
        /// danou likvidaci pro zadaný doklad uloží do lokální databáze, 
        /// pokud je v lokální databázi uloží - přidá záznam k dokladu 
        /// a poté se synchronizuje nejenom daná likvidace, ale i doklad.
        /// Pokud v lokální databázi neexistuje zadaný doklad análogický 
        /// k dokladu obsaženému v parametru metody likvidace, pak
        /// daná metoda vyhodí chybu s informací, že se nepodařilo najít
        /// záznam pro uložení
        /// </summary>
        /// <param name="documentId">ID Dokladu</param>
        /// <param name="liquidation">Likvidace k uložení</param>
        /// <param name="token">Cancellation token</param>
        Task InsertDocumentLiquidationAsync(Guid documentId, TLiquidation liquidation, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží jako pomocná metoda pro synchronizaci 
        /// likvidace přijaté zálohy v zahraniční měně
        /// danou likvidaci pro zadaný doklad uloží do lokální databáze, 
        /// pokud je v lokální databázi uloží - přidá záznam k dokladu 
        /// a poté se synchronizuje nejenom daná likvidace, ale i doklad.
        /// Pokud v lokální databázi neexistuje zadaný doklad análogický 
        /// k dokladu obsaženému v parametru metody likvidace, pak
        /// daná metoda vyhodí chybu s informací, že se nepodařilo najít
        /// záznam pro uložení
        /// </summary>
        /// <param name="documentId">ID Dokladu</param>
        /// <param name="liquidation">Likvidace k uložení</param>
        /// <param name="token">Cancellation token</param>
        Task UpdateDocumentLiquidationAsync(Guid documentId, TLiquidation liquidation, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která tří úkoly
        /// 1) Spočítá stav likvidačního dokladu - pokud je stav
        ///    již vyřádovaný - tak tato metoda dá na true
        ///    flag, že je vyřádovaný. Pokud není vyřádovaný,
        ///    metoda dá na false flag ohledně vyřádovaného.
        ///    Na základě tohoto stavu se pak v dokladu, kterého je
        ///    doklad zadaný v parametru, doplní do flagu "vyŕádovaný"
        ///    stav, který metoda předpočítá
        /// 2) Doklad uloží do lokální databáze, pokud je v lokální databázi
        ///    má synchronizovat (aktualizovat záznamy)
        /// 3) Nakonec je provedena synchronizace nejenom daného dokladu,
        ///    ale i všech likvidací, které k dokladu náleží.
        /// </summary>
        /// <param name="documentId">ID dokladu</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Aktualizovaný doklad, na který se aplikovala metoda</returns>
        Task<TDocument> UpdateDocumentLiquidationStatusAsync(Guid documentId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Synchronous counterpart of UpdateDocumentLiquidationStatusAsync(Guid) for callers that
        /// cannot await; it returns the updated document loaded by its ID.
        /// </summary>
        TDocument UpdateDocumentLiquidationStatus(Guid documentId);

        /// <summary>
        /// Asynchronní metoda, která dvě úkoly
        /// 1) Spočítá stav likvidačního dokladu - pokud je stav
        ///    již vyřádovaný - tak tato metoda dá na true
        ///    flag, že je vyřádovaný. Pokud není vyřádovaný,
        ///    metoda dá na false flag ohledně vyřádovaného.
        ///    Na základě tohoto stavu se pak v dokladu, kterého je
        ///    doklad zadaný v parametru, doplní do flagu "vyŕádovaný"
        ///    stav, který metoda předpočítá
        /// 2) Doklad uloží do lokální databáze, pokud je v lokální databázi
        ///    má synchronizovat (aktualizovat záznamy)
        /// </summary>
        /// <param name="document">Doklad, na který chceme aplikovat danou metodu</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Doklad, na který jsme aplikovali danou metodu</returns>
        Task<TDocument> UpdateDocumentLiquidationStatusAsync(TDocument document, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která dvě úkoly
        /// 1) Spočítá stav likvidačního dokladu - pokud je stav
        ///    již vyřádovaný - tak tato metoda dá na true
        ///    flag, že je vyřádovaný. Pokud není vyřádovaný,
        ///    metoda dá na false flag ohledně vyřádovaného.
        ///    Na základě tohoto stavu se pak v dokladu, kterého je
        ///    doklad zadaný v parametru, doplní do flagu "vyŕádovaný"
        ///    stav, který metoda předpočítá
        /// 2) Doklad uloží do lokální databáze, pokud je v lokální databázi
        ///    má synchronizovat (aktualizovat záznamy)
        /// Pokud v lokální databázi nebude existovat doklad analogický
        /// k dokladu zadanému v parametru metody, metoda vyhodí chybu
        /// s informací, že aktualizuje doklad, který neexistuje.
        /// </summary>
        /// <param name="document">Doklad, který chceme uložit</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        Task ComputeDocumentLiquidationStatusAsync(TDocument document, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Asynchronní metoda, která vrací částku k úhradě zadaného dokladu
        /// </summary>
        /// <param name="document">Doklad</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Částka k úhradě</returns>
        Task<decimal> GetAmountToPayAsync(TDocument document, CancellationToken token = default(CancellationToken));


        /// <summary>
        /// Fills the document's variable symbol from the source chosen by the business partner
        /// setting. It is asynchronous because that source may have to be read from storage.
        /// </summary>
        Task SetVariableSymbol(TDocument document, DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Copies the document number into the variable symbol. It is synchronous, so it reads
        /// nothing beyond the document passed in.
        /// </summary>
        void SetVariableSymbolFromDocumentNumber(TDocument document);

        /// <summary>
        /// Takes the number the document had before a renumbering, so the variable symbol can be
        /// set again only when it still matches the previous number. It takes no cancellation
        /// token, unlike SetVariableSymbol.
        /// </summary>
        Task SetVariableSymbolIfNeeded(TDocument document, DocumentVariableSymbolSourceEnum businessPartnerDocumentVariableSymbolSource, string prevDocNumber);
    }
}
