/*
 * Adds a liquidation test to the Slovak 5-cent rounding rules for documents that can be
 * liquidated. 5-cent rounding is allowed only while the liquidation service reports no liquidation
 * for the document's Guid. That service is resolved from the MvvmCross container for the given
 * liquidation type.
 */
using System;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;

namespace Pohoda.Core.Services.Calculations.Rounding.Slovak
{
    public abstract class DocumentWithLiquidationSlovakDocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem, TDocumentLiquidation> :
        SlovakDocumentRoundingInfoByDocumentProviderBase<TDocument, TDocumentItem>
        where TDocument : Document<TDocumentItem>
        where TDocumentItem : DocumentItem, new()
        where TDocumentLiquidation : class, ILiquidation, ISyncableEntity, new()
    {
        protected override bool CanSetMath5CentRounding(TDocument document)
        {
            return base.CanSetMath5CentRounding(document) && CanSetMath5CentRoundingAccordingToHasLiquidation(document);
        }

        protected bool CanSetMath5CentRoundingAccordingToHasLiquidation(TDocument document)
        {
            // A null document passes here, but the base currency check already fails for null, so
            // the combined && result is still false.
            if (document == null) return true;
            return !Mvx.IoCProvider.Resolve<IDocumentLiquidationService<TDocumentLiquidation>>().GetDocumentLiquidationStatusInfo(document.Guid).HasLiquidation;
        }
    }
}
