using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    /// <summary>
    /// Rozhraní pro služby pro práci s doklady, které mají vlastnosti relace dokladu do dokladu
    /// </summary>
    /// <typeparam name="TSourceDocument">Typ zdrojového dokladu relace - není daný doklad v tomto případě null</typeparam>
    /// <typeparam name="TSourceDocumentItem">Typ položky zdrojového dokladu relace - není daná položka v tomto případě null</typeparam>
    /// <typeparam name="TTargetDocument">Typ cílového dokladu relace - je daný doklad v tomto případě null</typeparam>
    /// <typeparam name="TTargetDocumentItem">Typ položky cílového dokladu relace - je daná položka v tomto případě null</typeparam>
    public interface IDocumentIntoDocumentTransferService<TSourceDocument, TSourceDocumentItem, TTargetDocument, TTargetDocumentItem>
        where TSourceDocument : Document<TSourceDocumentItem>, new()
        where TSourceDocumentItem : DocumentItem, new()
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        /// <summary>
        /// Metoda, která slouží k dohledání zdrojového a cílového dokladu relace
        /// do dokladu vyhovující informacím o relacích dokladu do dokladu vyhovující
        /// zadanýmz zdrojovým dokladům relace dokladu do dokladu. 
        /// </summary>
        /// <param name="sourceDocumentIds">ID zdrojových dokladů relací do dokladu</param>
        /// <returns>Informace o relaci dokladu do dokladu vztažených k informacím o zdrojových dokladech zadaným v parametru metody</returns>
        IEnumerable<DocumentIntoDocumentRelationInfo> LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds);
        
        /// <summary>
        /// Metoda, která slouží k dohledání zdrojového a cílového dokladu relace
        /// do dokladu, které jsou vyhovující informacím o relacích dokladu do dokladu, které vztahují se
        /// daným informacím o relaci dokladu do dokladu k cílovým dokladům relace dokladu
        /// do dokladu. 
        /// </summary>
        /// <param name="targetDocumentIds">ID cílových dokladů relací do dokladu</param>
        /// <returns>Informace o relaci dokladu do dokladu vztažených k informacím o zcílových dokladech zadaným v parametru metody</returns>
        IEnumerable<DocumentIntoDocumentRelationInfo> LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds);

        /// <summary>
        /// Metoda, která doplní zdrojovým dokladům relace cílové informace, kterí se našly pro dané zdrojové doklady dokladu zdrojové informace
        /// </summary>
        /// <param name="sourceDocuments">Seznam zdrojových dokladů, kterým se pak doplní informace</param>
        void UpdateInfoOfTargetDocuments(List<TSourceDocument> sourceDocuments);

        /// <summary>
        /// Metoda, která doplní cílovým dokladům relace zdrojové informace, kterí se našly pro dané cílové doklady dokladu zdrojové informace
        /// </summary>
        /// <param name="targetDocuments">Seznam cílových dokladů, kterým se pak doplní informace</param>
        void UpdateInfoOfSourceDocuments(List<TTargetDocument> targetDocuments);

    }
}
