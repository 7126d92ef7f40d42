/*
 * Creates and clones issued offers. Cloning clears the validity end date, copies both detail texts
 * and rebuilds the items through the offer item factory, which zeroes delivered quantities.
 * SpecificClone then sets the status and copies the foreign-currency data. New offers start with
 * empty text, and a company switch decides whether synchronization is enabled.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataFactory
{
    /// <summary>
    /// Trida <c>IssuedOfferFactory</c> reprezentuje tovarni tridu vytvarejici instance vydane nabidky
    ///</summary>        
    public class IssuedOfferFactory : DocumentFactory<IssuedOffer, IssuedOfferItem>
    {
        protected override void LoadSymVar(ref IssuedOffer document) { }
        
        protected override async Task<IssuedOffer> CloneDocumentInstance(IssuedOffer document)
        {
            var clone = await base.CloneDocumentInstance(document);
            // The copy has no end date, so no validity date is carried over from the original.
            clone.DateTo = null;
            clone.DetailText = document.DetailText;
            clone.DetailTextInEnglish = document.DetailTextInEnglish;

            // A new list is assigned before the items are cloned into it, so the copies are not
            // added to whatever list the base clone holds.
            clone.Items = new List<IssuedOfferItem>();
            await CloneDocumentItemsInstance(document, clone);

            return clone;
        }

        protected override async Task<CommonOperationResult> SpecificClone(IssuedOffer clone, IssuedOffer originalDocument)
        {
            // A copy of a permanent offer stays permanent; any other status restarts as unfinished.
            clone.OfferStatus = originalDocument.OfferStatus.NotIn(OfferStatusEnum.PermanentDocument)
                ? OfferStatusEnum.Unfinished
                : OfferStatusEnum.PermanentDocument;

            await CloneForeignCurrencyProperties(clone, originalDocument);
            return CommonOperationResult.Ok();
        }

        protected override IssuedOffer LoadText(IssuedOffer issuedOffer)
        {
            // Offers start with empty text instead of a company default text.
            issuedOffer.Text = string.Empty;

            return issuedOffer;
        }

        public override DocumentItemFactory<IssuedOffer, IssuedOfferItem>
            GetItemFactory()
        {
            return new IssuedOfferItemFactory();
        }

        protected override bool GetIsDocumentSynchronizationToPhEnabled()
        {
            return App.Session.Company.IsIssuedOfferSynchronizationToPhEnabled;
        }
    }
}
