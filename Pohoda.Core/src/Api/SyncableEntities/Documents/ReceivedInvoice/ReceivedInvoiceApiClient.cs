/*
 * Connects the shared list API client to received invoices by overriding five factories: modified
 * list, single get, put, deleted list and delete. Each returns a new request DTO, and the base
 * client fills and sends it. This class only chooses the DTO types, and those types set the routes
 * the requests use. It adds no methods of its own.
 */
using Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice.Dto;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.ReceivedInvoice
{
    public class ReceivedInvoiceApiClient : SyncableEntityWithAdditionalInfoListApiClient<DataModels.Documents.ReceivedInvoice>
    {
        protected override GetModifiedEntityListRequestDtoBase<DataModels.Documents.ReceivedInvoice> CreateGetModifiedEntityListRequestDtoInstance()
        {
            return new GetModifiedReceivedInvoiceListRequestDto();
        }

        protected override GetEntityRequestDtoBase<DataModels.Documents.ReceivedInvoice> CreateGetEntityRequestDtoInstance()
        {
            return new GetReceivedInvoiceRequestDto();
        }

        protected override PutEntityRequestDtoBase<DataModels.Documents.ReceivedInvoice> CreatePutEntityRequestDtoInstance()
        {
            return new PutReceivedInvoiceRequestDto();
        }

        protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
        {
            return new GetDeletedReceivedInvoiceListRequestDto();
        }

        protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
        {
            return new DeleteReceivedInvoiceRequestDto();
        }
    }
}
