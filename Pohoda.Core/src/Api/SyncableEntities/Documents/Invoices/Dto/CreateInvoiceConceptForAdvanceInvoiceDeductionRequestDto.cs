/*
 * GETs a concept invoice for deducting one advance invoice, passed by Guid; shares its route with
 * the issue-slip variant.
 */
using System;
using Pohoda.Core.DataModels.Documents;
using ServiceStack;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/concept")]
	public class CreateInvoiceConceptForAdvanceInvoiceDeductionRequestDto : IReturn<Invoice>, IReturn, IGet
	{
		public Guid SourceAdvanceInvoice { get; set; }
	}
}
