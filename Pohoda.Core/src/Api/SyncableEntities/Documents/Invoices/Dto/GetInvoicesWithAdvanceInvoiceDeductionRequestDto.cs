/*
 * GETs the list of invoices tied to the advance invoice given by Guid, which fills the route's
 * {Guid} segment.
 */
using Pohoda.Core.DataModels.Documents;
using ServiceStack;
using System;
using System.Collections.Generic;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto
{
	[Route("invoice/advanceinvoicededuction/{Guid}")]
	public class GetInvoicesWithAdvanceInvoiceDeductionRequestDto : IReturn<List<Invoice>>, IReturn, IGet
	{
		public Guid Guid { get; set; }
	}
}
