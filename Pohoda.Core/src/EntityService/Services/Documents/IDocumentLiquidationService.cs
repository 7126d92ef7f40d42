using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.EntityService.Services.Documents
{
    /// <summary>
    /// Služba pro práci s entitami, které mají vlastnosti a metody vázané na likvidaci dokladů
    /// </summary>
    public interface IDocumentLiquidationService
    {
        /// <summary>
        /// Metoda, která slouží pro načtení celkového množství
        /// likvidovaných částek v zahraniční měně a v původní
        /// měně
        /// </summary>
        /// <param name="documentId">ID Dokladu</param>
        /// <returns>Načtené likvidované částky</returns>
        DocumentLiquidationSums GetDocumentLiquidationSums(Guid documentId);
    }

    /// <summary>
    /// Služba pro práci s entitami, které je jsou likvidačními doklady
    /// </summary>
    /// <typeparam name="TLiquidation">Typ entity</typeparam>
    public interface IDocumentLiquidationService<TLiquidation> : ISyncableEntityService<TLiquidation>,
        IDocumentLiquidationService                                        
        where TLiquidation : class, ILiquidation, ISyncableEntity, new()
    {
        /// <summary>
        /// Asynchronní metoda, která načítá informace o likvidačních dokladech,
        /// které jsou vázané na zadaný doklad v parametru
        /// </summary>
        /// <param name="documentId">ID dokladu, ke kterému chceme načíst informace o jeho likvidačních dokladech</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Načtené informace o likvidačních dokladech</returns>
        Task<System.Collections.Generic.List<TLiquidation>> LoadDocumentLiquidationGridDataAsync(Guid documentId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Metoda, která načítá informace o likvidačních dokladech,
        /// které jsou vázané na zadaný doklad v parametru. Metoda pouze
        /// načítá informace, ale nezpřeístupňuje tyto načtené informace v grida
        /// </summary>
        /// <param name="documentId">ID dokladu, ke kterému chceme načíst informace o jeho likvidačních dokladech</param>
        /// <returns>Načtené informace o likvidačních dokladech</returns>
        Task<System.Collections.Generic.List<TLiquidation>> GetDocumentLiquidationsAsync(Guid documentId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která věrší k načtení celkové likvidované částky dokladu v proměnné 
        /// s datovým typem LiquidationSums ve formě namapěné na proměnné 
        /// v této metodě naditializovány
        /// </summary>
        /// <param name="documentId">ID Dokladu, u kterého chceme načíst činnosti z likvidačních dokladů</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>Celková likvidovaná částka dokladu</returns> 
        Task<DocumentLiquidationSums> GetDocumentLiquidationSumsAsync(Guid documentId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k odvození existence likvidačního dokladu pro dané ID Dokladu
        /// </summary>
        /// <param name="documentId">ID Dokladu</param>
        /// <param name="token">Cancellation token pro asynchronní operace</param>
        /// <returns>True, pokud existuje likvidační doklad, který je vázán na zadaný doklad. False, pokud neexistuje</returns>
        Task<bool> ExistsLiquidationForDocumentAsync(Guid documentId, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// Asynchronní metoda, která slouží k načtení celkové likvidované částky dokladu
        /// v proměnné s datovým typem LiquidationStatusInfo ve formě namapěné na proměnné v této
        /// metodě naditializovány
        /// </summary>
        /// <param name="liquidatedDocumentId">ID likvidovaného dokladu</param>
        /// <returns>Celková likvidovaná částka dokladu</returns>
        Task<Helpers.DocumentLiquidationStatusInfo> GetDocumentLiquidationStatusInfoAsync(Guid liquidatedDocumentId);

        /// <summary>
        /// Metoda, která slouží k načtení celkové likvidované částky dokladu v proměnné s datovým typem LiquidationStatusInfo
        /// ve formě namapěné na proměnné v této metodě naditializovány
        /// </summary>
        /// <returns>LiquidationStatusInfo</returns>
        Helpers.DocumentLiquidationStatusInfo GetDocumentLiquidationStatusInfo(Guid liquidatedDocumentId);
        
        /// <summary>
        /// Metoda, která slouží k spočítání likvidovaného množství hodnoty v zahraniční
        /// měně likvidovaného dokladu
        /// </summary>
        /// <param name="liquidation">Likvidace</param>
        /// <returns>Likvidované množství v zahraniční měně</returns>
        decimal CalculateEffectiveAmountInForeignCurrency(TLiquidation liquidation);


        /// <summary>
        /// Metoda, která slouží k spočítání likvidovaného množství hodnoty v aktuální
        /// měně likvidovaného dokladu
        /// </summary>
        /// <param name="liquidation">Likvidace </param>
        /// <returns>Likvidované množství v aktuální měně</returns>
        decimal CalculateEffectiveAmountInHomeCurrency(TLiquidation liquidation);
    }
}
