/*
 * Client for issued offers, built directly on the additional-info-list syncable client rather than
 * the issued-invoice base. Six overrides give each inherited operation, from modified lists to
 * delete and lookup by Guids, an offer-specific request DTO. Its own method asks for unfinished
 * offers available for transfer into another document, passing a currency Guid and a nullable
 * business-partner Guid.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataTypes.TransferGridRow;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers.Dto;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedOffers
{
    public class IssuedOfferApiClient : SyncableEntityWithAdditionalInfoListApiClient<IssuedOffer>
    {
        protected override GetModifiedEntityListRequestDtoBase<IssuedOffer> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedIssuedOfferListRequestDto();
        }

        protected override GetEntityRequestDtoBase<IssuedOffer> CreateGetEntityRequestDtoInstance()
        {
            return new GetIssuedOfferRequestDto();
        }

        protected override PutEntityRequestDtoBase<IssuedOffer> CreatePutEntityRequestDtoInstance()
        {
            return new PutIssuedOfferRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedIssuedOfferListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteIssuedOfferRequestDto();
        }

        protected override GetEntityListByGuidsRequestDtoBase<IssuedOffer> CreateGetEntityListByGuidsRequestDtoInstance()
        {
            return new GetIssuedOfferListByGuidsRequestDto();
        }

        /// <summary>
        /// Copies both arguments into the pending-offers DTO unchanged, so a null partner Guid is
        /// sent as null; the response wraps a list of transfer grid rows.
        /// </summary>
        public Task<ApiResponse<System.Collections.Generic.List<UnfinishedIssuedOfferTransferGridRow>>> GetPendingIssuedOffersForTransferIntoDocument(Guid? businessPartnerGuid, Guid currencyGuid, CancellationToken token = default)
        {
            return SendAuthenticatedApiRequest(new GetPendingIssuedOffersForTransferIntoDocumentRequestDto
            {
                BusinessPartnerGuid = businessPartnerGuid,
                CurrencyGuid = currencyGuid
            }, token);
        }
    }
}
