/*
 * GETs a concept invoice built from one issue slip, passed by Guid; shares its route with the
 * advance-invoice variant.
 */
using System;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/concept")]
	public class CreateInvoiceConceptForIssueSlipTransferRequestDto : IReturn<Invoice>, IReturn, IGet
	{
		public Guid SourceIssueSlip { get; set; }
	}
}
