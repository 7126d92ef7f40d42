/*
 * Declares a generic transfer of an item template that carries registration numbers into a
 * document. It uses the document's item factory and returns a sequence of item results. TDocument
 * must hold TDocumentItem items, and both types need parameterless constructors.
 */
using System.Collections.Generic;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes.Results;

namespace Pohoda.Core.Services.TransferServices
{
    public interface IRegistrationNumberTransferToDocumentService
    {
        IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>> TransferItemTemplateWithRegistrationNumberToDocument<TDocument, TDocumentItem>(TransferredItemTemplateInfo item, DocumentItemFactory<TDocument, TDocumentItem> factory, TDocument document)
            where TDocument : Document<TDocumentItem>, new()
            where TDocumentItem : DocumentItem, new();
    }
}
