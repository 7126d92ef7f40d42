/*
 * Routes the shared single-entity get, specialised for Invoice, to the invoice path keyed by
 * {Guid}.
 */
using ServiceStack;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels.Documents;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/{Guid}")]
	public class GetInvoiceRequestDto : GetEntityRequestDtoBase<Invoice>
	{
	}
}
