/*
 * Loads issued offers and records which related received orders can be displayed, with offers
 * acting as transfer sources into received orders. It also limits registration number types to
 * batch and reports that offers do not affect item template quantities.
 */
#nullable enable
using System.Collections.Generic;
using MvvmCross;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.EntityService.Services.Documents.Transfer;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Repository.Repositories.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.EntityService.Services.Documents
{
    public class IssuedOfferService : DocumentServiceBase<IssuedOffer, IssuedOfferItem, IssuedOfferRepository, IssuedOfferAgendaFilterModel>
    {
        public override bool IsDocumentAffectingItemTemplateQuantity => false;

        /// <summary>
        /// Yields only Batch, so offers support exactly one registration number type.
        /// </summary>
        public override IEnumerable<RegistrationNumberType> SupportedRegistrationNumberTypes
        {
            get
            {
                yield return RegistrationNumberType.Batch;
            }
        }

        /// <summary>
        /// Null gives false. Unfinished, PartiallyFinished, PermanentDocument and SentForApproval
        /// offers can be transferred; any other status cannot.
        /// </summary>
        public bool CanTransferIssuedOffer(IssuedOffer? issuedOffer)
        {
            if (issuedOffer is null)
            {
                return false;
            }

            return issuedOffer.OfferStatus.In(OfferStatusEnum.Unfinished, OfferStatusEnum.PartiallyFinished, OfferStatusEnum.PermanentDocument, OfferStatusEnum.SentForApproval);
        }

        /// <summary>
        /// No status filtering happens here, so every base result gets related-document info.
        /// </summary>
        protected override List<IssuedOffer> LoadGridData(IssuedOfferAgendaFilterModel issuedOfferAgendaFilterModel)
        {
            List<IssuedOffer> issuedOffers = base.LoadGridData(issuedOfferAgendaFilterModel);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(issuedOffers);
            return issuedOffers;
        }

        protected override void ComputeAdditionalDataAfterLoading(IssuedOffer issuedOffer)
        {
            base.ComputeAdditionalDataAfterLoading(issuedOffer);
            UpdateInfoIfRelatedDocumentCanBeDisplayed(new List<IssuedOffer> { issuedOffer });
        }

        private void UpdateInfoIfRelatedDocumentCanBeDisplayed(List<IssuedOffer> issuedOffers)
        {
            // Resolved from the container on each call; it updates info on the offers as sources
            // whose targets are received orders.
            var issuedOfferTransfer = Mvx.IoCProvider.Resolve<IDocumentIntoDocumentTransferService<IssuedOffer, IssuedOfferItem, ReceivedOrder, ReceivedOrderItem>>();
            issuedOfferTransfer.UpdateInfoOfTargetDocuments(issuedOffers);
        }
    }
}
