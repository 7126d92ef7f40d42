/*
 * Points the shared put request, specialised for Invoice, at the base invoice route.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice")]
	public class PutInvoiceRequestDto : PutEntityRequestDtoBase<Invoice>
	{
	}
}
