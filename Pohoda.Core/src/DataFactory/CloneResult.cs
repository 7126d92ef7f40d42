using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Reprezentuje výsledek klonování libovolné entity (entita je důležitá hlavně jako zdroj).
    /// </summary>
    public class CloneResult<TEntity> where TEntity : ISyncableEntity
    {
        /// <summary>
        /// Entita, která je výsledkem klonování podle dané zdroje.
        /// </summary>
        public TEntity Entity { get; set; }
        /// <summary>
        /// Ukazuje, zda klonování proběhlo v pořádku a dopadlo. 
        /// False indikuje selhání klonování, je ale důležité ještě zkontrolovat ostatní hodnoty.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Pokud je vlajka vyšší, je pravděpodobné, že období klonování je offline a proto nelze provést navázání entity,
        /// například zakázky na dokument kvůli nedostupnosti internetu.
        /// </summary>
        public bool ErrorOffline { get; set; }
        /// <summary>
        /// Pokud je vlajka výš, uživatel byl upozorněn a nemusí být informován o chybě, protože se již rozhodl kvůli ní neklonovat.
        /// </summary>
        public bool ErrorWithoutDisplayingMessage { get; set; }
        /// <summary>
        /// Klonování se nezdařilo, protože se nepodadřilo vytvořit číslo dokumentu - pravděpodobně nedostupná/chybějící separátní číselná řada.
        /// </summary>
        public bool ErrorInNumericalSeries { get; set; }
        /// <summary>
        /// Ukazuje, zda je vlajka pro OFF/ON režim nastavena na true. Pokud ano, entita několikrát zmíněna v této třídě je již odeslána na server!
        /// </summary>
        public bool HandledOnline { get; set; }
        /// <summary>
        /// Seznam chyb, které nastaly při předání, validaci, vyplňování nebo ukládání entity - blokující i neblokující.
        /// </summary>
        public List<System.ComponentModel.DataAnnotations.ValidationResult> Errors { get; } = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
        /// <summary>
        /// Zpráva uživatelskou přívětivostí výborná ve formě textu (string), která pak je zobrazena uživateli.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Přidá nějaký nalezený problém v klonování entity.
        /// </summary>
        public void AddError(System.ComponentModel.DataAnnotations.ValidationResult result)
        {
            // Errors is created with the object and has no setter, so callers can add without a
            // null check.
            Errors.Add(result);
        }
    }
}
