/*
 * Points the shared deleted-entities list request at the invoice deleted path.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/deleted")]
	public class GetDeletedInvoiceListRequestDto : GetDeletedEntityListRequestDtoBase
	{
	}
}
