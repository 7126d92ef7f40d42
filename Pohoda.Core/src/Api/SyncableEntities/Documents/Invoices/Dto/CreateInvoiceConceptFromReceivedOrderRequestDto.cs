/*
 * GETs a concept invoice drawn from one received order; the two flags, sent with the order Guid,
 * choose whether quantities come from the order or from issue slips.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/conceptFromReceivedOrder")]
	public class CreateInvoiceConceptFromReceivedOrderRequestDto : IReturn<Invoice>, IReturn, IGet
	{
		public Guid SourceReceivedOrder { get; set; }
		public bool IsQuantityFromReceivedOrderUsed { get; set; }
		public bool IsQuantityFromIssueSlipUsed { get; set; }
	}
}
