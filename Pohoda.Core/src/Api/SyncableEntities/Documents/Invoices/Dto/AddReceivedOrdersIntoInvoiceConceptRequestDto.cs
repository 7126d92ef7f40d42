/*
 * POSTs a concept invoice with the Guids of received orders, and optionally of single order items,
 * to add into it, expecting an Invoice back.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/invoicewithreceivedordersconcept")]
	public class AddReceivedOrdersIntoInvoiceConceptRequestDto : IReturn<Invoice>, IReturn, IPost
	{
		public Invoice Invoice { get; set; }
		public IEnumerable<Guid> ReceivedOrderGuids { get; set; }
		public IEnumerable<Guid> ReceivedOrderItemGuids { get; set; }
	}
}
