/*
 * Generic base API client for issued-invoice types, constrained so the document, item and
 * liquidation types fit together. Every request-DTO factory that the syncable base requires throws
 * NotSupportedException, so this class builds no get, put, modified-list, deleted-list or delete
 * request on its own.
 */
using System;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;

namespace Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices
{
    public class IssuedInvoiceApiClientBase<TDocument, TDocumentItem, TLiquidation> : SyncableEntityWithAdditionalInfoListApiClient<TDocument>
        where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        protected override GetModifiedEntityListRequestDtoBase<TDocument> CreateGetModifiedEntityListRequestDtoInstance()
        {
            // Any base-class sync step that asks for one of these requests fails at runtime, not
            // at compile time, unless a subclass overrides the factory it needs.
            throw new NotSupportedException();
        }

        protected override GetEntityRequestDtoBase<TDocument> CreateGetEntityRequestDtoInstance()
        {
            throw new NotSupportedException();
        }

        protected override PutEntityRequestDtoBase<TDocument> CreatePutEntityRequestDtoInstance()
        {
            throw new NotSupportedException();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            throw new NotSupportedException();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            throw new NotSupportedException();
        }
    }
}
