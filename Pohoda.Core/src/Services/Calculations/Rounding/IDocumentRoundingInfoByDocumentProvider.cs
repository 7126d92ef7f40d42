/*
 * Resolves which DocumentRoundingInfo applies to a document and whether rounding may carry over
 * from an original document to a new one. DetermineRoundingInfo has a document-free overload next
 * to the per-document one. Both copy checks take the new document first and the original second.
 */
using Pohoda.Core.DataModels;
using Velsara.Calculations.Rounding.Enums;

namespace Pohoda.Core.Services.Calculations.Rounding
{
    public interface IDocumentRoundingInfoByDocumentProvider<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem> where TDocumentItem : DocumentItem, new()
    {
        bool CanUseDocumentRoundingType(TDocument document, SupportedDocumentRoundingTypeEnum roundingType);

        DocumentRoundingInfo DetermineRoundingInfo();

        DocumentRoundingInfo DetermineRoundingInfo(TDocument document);

        DocumentRoundingInfo GetRoundingInfoUsedOnDocument(TDocument document);

        bool CanCopyDocumentRounding(TDocument newDocument, TDocument originalDocument);

        bool CanCopyVatRounding(TDocument newDocument, TDocument originalDocument);
    }
}
