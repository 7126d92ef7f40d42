using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	/// <summary>
	/// POST that returns the concept invoice with advance deductions added.
	/// </summary>
	[Route("/invoice/advanceinvoicedeductionconcept")]
	public class AddAdvanceInvoiceDeductionsIntoInvoiceConceptRequestDto : IReturn<Invoice>, IReturn, IPost
	{
		/// <summary>
		/// Concept invoice
		/// </summary>
		public Invoice Invoice { get; set; }

		/// <summary>
		/// Guids of advance invoices to add
		/// </summary>
		public IEnumerable<Guid> AdvanceInvoiceGuids { get; set; }
	}
}
