/*
 * Routes the shared delete request to the invoice path, taking {Guid} from the request.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/{Guid}")]
	public class DeleteInvoiceRequestDto : DeleteEntityRequestDtoBase
	{
	}
}
