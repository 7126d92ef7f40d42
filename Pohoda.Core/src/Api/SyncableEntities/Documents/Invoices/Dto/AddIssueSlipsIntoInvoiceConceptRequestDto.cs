/*
 * POSTs a concept invoice with the Guids of issue slips, and optionally of single slip items, to
 * add into it, expecting an Invoice back.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("/invoice/invoicewithissueslipsconcept")]
	public class AddIssueSlipsIntoInvoiceConceptRequestDto : IReturn<Invoice>, IReturn, IPost
	{
		public Invoice Invoice { get; set; }
		public IEnumerable<Guid> IssueSlipGuids { get; set; }
		public IEnumerable<Guid> IssueSlipItemGuids { get; set; }
	}
}
