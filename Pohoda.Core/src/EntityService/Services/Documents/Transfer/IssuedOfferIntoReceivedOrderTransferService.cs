/*
 * Links issued offers to received orders. Offer-side relations come from a privately cached
 * IssuedOfferRepository, and order-side relations come from the base class's
 * ReceivedOrderRepository. Through the base update methods, a relation sets
 * HasRelationToReceivedOrder on the offer or HasRelationToIssuedOffer on the order.
 */
using System;
using System.Collections.Generic;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Repository.Repositories.Documents;

namespace Pohoda.Core.EntityService.Services.Documents.Transfer
{
    public class IssuedOfferIntoReceivedOrderTransferService :
        IssuedOfferIntoDocumentTransferServiceBase<ReceivedOrder, ReceivedOrderItem>
    {
        /// <summary>
        /// Kept here because the base class holds no issued offer repository. It is resolved
        /// through the property below on first access.
        /// </summary>
        private IssuedOfferRepository issuedOfferRepository;

        private IssuedOfferRepository IssuedOfferRepository =>
            this.issuedOfferRepository ?? (this.issuedOfferRepository =
                MvvmCross.Mvx.IoCProvider.Resolve<IssuedOfferRepository>());

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosBySourceDocuments(IEnumerable<Guid> sourceDocumentIds)
        {
            return this.IssuedOfferRepository
                .LoadRelationsToReceivedOrder(sourceDocumentIds);
        }

        public override IEnumerable<DocumentIntoDocumentRelationInfo>
            LoadDocumentIntoDocumentRelationInfosByTargetDocuments(IEnumerable<Guid> targetDocumentIds)
        {
            // Uses the repository that the base class resolves lazily and caches.
            return this.ReceivedOrderRepository.LoadRelationsToIssuedOffer(targetDocumentIds);
        }

        protected override void SetHasRelationToTargetDocument(IssuedOffer issuedOffer)
        {
            issuedOffer.HasRelationToReceivedOrder = true;
        }

        protected override void SetHasRelationToSourceDocument(ReceivedOrder receivedOrder)
        {
            receivedOrder.HasRelationToIssuedOffer = true;
        }
    }
}
