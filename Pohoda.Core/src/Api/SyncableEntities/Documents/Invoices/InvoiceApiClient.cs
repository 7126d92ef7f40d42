/*
 * Sends invoice requests through the authenticated pipeline of a syncable-entity client. Concept
 * work comes in two kinds of call: a Create method GETs a fresh concept from one source document
 * (advance invoice, issue slip or received order), and an Add method POSTs an existing concept
 * with more source Guids to merge into it. Each Add method first calls ClearAdditionalInfoList on
 * the caller's invoice before building its request. The region at the end hands the base class the
 * invoice-specific request objects for its generic get, put, delete and change-tracking calls.
 */
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.Api.SyncableEntities.Documents.Invoices.Dto;
using Pohoda.Core.DataModels.Documents;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Api.SyncableEntities.Documents.Invoices
{
	public class InvoiceApiClient : SyncableEntityWithAdditionalInfoListApiClient<Invoice>
	{
		/// <summary>
		/// Merges whole received orders into the concept; only order Guids are sent.
		/// </summary>
		public Task<ApiResponse<Invoice>> AddReceivedOrdersIntoInvoiceConcept(Invoice invoice, IEnumerable<Guid> receivedOrderIds, CancellationToken token = default)
		{
			ClearAdditionalInfoList(invoice);

			// ReceivedOrderItemGuids stays null because this method selects whole orders, not
			// single items.
			var request = new AddReceivedOrdersIntoInvoiceConceptRequestDto
			{
				Invoice = invoice,
				ReceivedOrderGuids = receivedOrderIds,
				ReceivedOrderItemGuids = null,
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		/// <summary>
		/// No invoice is sent here, so unlike the Add methods nothing is cleared first.
		/// </summary>
		public Task<ApiResponse<Invoice>> CreateInvoiceConceptForAdvanceInvoiceDeduction(Guid advanceInvoiceGuid, CancellationToken token = default)
		{
			var request = new CreateInvoiceConceptForAdvanceInvoiceDeductionRequestDto
			{
				SourceAdvanceInvoice = advanceInvoiceGuid,
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		/// <summary>
		/// Builds a concept from one issue slip; AddIssueSlipsIntoInvoiceConcept can merge further
		/// slips into such a concept.
		/// </summary>
		public Task<ApiResponse<Invoice>> CreateInvoiceConceptFromIssueSlip(Guid issueSlipGuid, CancellationToken token = default)
		{
			var request = new CreateInvoiceConceptForIssueSlipTransferRequestDto
			{
				SourceIssueSlip = issueSlipGuid,
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		/// <summary>
		/// Both flags are forwarded unchanged and travel as query values next to the order Guid.
		/// </summary>
		public Task<ApiResponse<Invoice>> CreateInvoiceConceptFromReceivedOrder(Guid receivedOrderId, bool isQuantityFromReceivedOrderUsed, bool isQuantityFromIssueSlipUsed, CancellationToken cancellationToken = default)
		{
			var request = new CreateInvoiceConceptFromReceivedOrderRequestDto
			{
				SourceReceivedOrder = receivedOrderId,
				IsQuantityFromReceivedOrderUsed = isQuantityFromReceivedOrderUsed,
				IsQuantityFromIssueSlipUsed = isQuantityFromIssueSlipUsed
			};

			return this.SendAuthenticatedApiRequest(request, cancellationToken);
		}

		/// <summary>
		/// Unlike the other Add methods, this DTO has no item-level list, so only whole advance
		/// invoices are named.
		/// </summary>
		public Task<ApiResponse<Invoice>> AddAdvanceInvoiceDeductionsIntoInvoiceConcept(Invoice invoice, IEnumerable<Guid> advanceInvoiceIds, CancellationToken token = default)
		{
			ClearAdditionalInfoList(invoice);

			var request = new AddAdvanceInvoiceDeductionsIntoInvoiceConceptRequestDto
			{
				Invoice = invoice,
				AdvanceInvoiceGuids = advanceInvoiceIds
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		public Task<ApiResponse<Invoice>> AddIssueSlipsIntoInvoiceConcept(Invoice invoice, IEnumerable<Guid> issueSlipIds, CancellationToken token = default)
		{
			ClearAdditionalInfoList(invoice);

			// As with received orders, whole slips only: IssueSlipItemGuids is sent as null.
			var request = new AddIssueSlipsIntoInvoiceConceptRequestDto
			{
				Invoice = invoice,
				IssueSlipGuids = issueSlipIds,
				IssueSlipItemGuids = null
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		/// <summary>
		/// The advance invoice Guid fills the route's {Guid} segment rather than the query string.
		/// </summary>
		public Task<ApiResponse<List<Invoice>>> GetInvoicesWithAdvanceInvoiceDeduction(Guid advanceInvoiceGuid, CancellationToken token = default)
		{
			var request = new GetInvoicesWithAdvanceInvoiceDeductionRequestDto
			{
				Guid = advanceInvoiceGuid
			};

			return this.SendAuthenticatedApiRequest(request, token);
		}

		#region

		/// <summary>
		/// Each override in this region returns a new instance on every invocation, so no request
		/// object is shared between calls.
		/// </summary>
		protected override GetModifiedEntityListRequestDtoBase<Invoice> CreateGetModifiedEntityListRequestDtoInstance()
		{
			return new GetModifiedInvoiceListRequestDto();
		}

		protected override GetEntityRequestDtoBase<Invoice> CreateGetEntityRequestDtoInstance()
		{
			return new GetInvoiceRequestDto();
		}

		protected override PutEntityRequestDtoBase<Invoice> CreatePutEntityRequestDtoInstance()
		{
			return new PutInvoiceRequestDto();
		}

		protected override GetDeletedEntityListRequestDtoBase CreateGetDeletedEntityListRequestDtoInstance()
		{
			return new GetDeletedInvoiceListRequestDto();
		}

		protected override DeleteEntityRequestDtoBase CreateDeleteEntityRequestDtoInstance()
		{
			return new DeleteInvoiceRequestDto();
		}

		#endregion
	}
}
