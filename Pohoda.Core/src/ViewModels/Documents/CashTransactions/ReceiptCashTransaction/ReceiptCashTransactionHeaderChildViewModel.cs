/*
 * Locks the receipt's payment date once any item's advance invoice already has an advance invoice
 * tax document or an issued invoice tied to it. LoadAdditionalData collects the advance invoice
 * ids from the parent's items and queries the two services, each resolved lazily from the IoC
 * container on first use. It stores the answer in a flag and raises a change for
 * IsDatePaymentEditable. Removing items first queues all of them for deletion in the receipt item
 * list, then runs the base removal.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using MvvmCross;

using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.EntityService.Services.Documents;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionHeaderChildViewModel : CashTransactionHeaderChildViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem,
		ReceiptCashTransactionViewModel, ReceiptCashTransactionNumericalSerie, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel>
	{
		private AdvanceInvoiceTaxDocumentService advanceInvoiceTaxDocumentService;

		private IssuedInvoiceItemService issuedInvoiceItemService;

		/// <summary>
		/// Stays false until a load finds a related document, and is not reassigned when a later
		/// load finds no advance invoice ids.
		/// </summary>
		private bool hasSomeAdvanceInvoiceWithRelationToIssuedInvoiceOrAdvanceInvoiceTaxDocument;

		public AdvanceInvoiceTaxDocumentService AdvanceInvoiceTaxDocumentService
			=> advanceInvoiceTaxDocumentService ?? (advanceInvoiceTaxDocumentService = Mvx.IoCProvider.Resolve<AdvanceInvoiceTaxDocumentService>());

		public IssuedInvoiceItemService IssuedInvoiceItemService
			=> issuedInvoiceItemService ?? (issuedInvoiceItemService = Mvx.IoCProvider.Resolve<IssuedInvoiceItemService>());

		public override bool IsDatePaymentEditable => base.IsDatePaymentEditable && !hasSomeAdvanceInvoiceWithRelationToIssuedInvoiceOrAdvanceInvoiceTaxDocument;

		protected override void RemoveItemsAndRecalculate()
		{
			// Only the receipt item list can queue items for deletion; with any other list type
			// the base removal still runs.
			if (Parent.ItemsViewModel is ReceiptCashTransactionItemListChildViewModel vm)
			{
				vm.AddAllItemsToDelete();
			}

			base.RemoveItemsAndRecalculate();
		}

		public override async Task LoadAdditionalData()
		{
			await base.LoadAdditionalData();

			// A null parent, data or item list gives an empty list, so neither service is called
			// and the flag keeps its value.
			var advanceInvoiceGuids = Parent?.Data?.Items?.Where(x => x.AdvanceInvoiceGuid != null).Select(s => s.AdvanceInvoiceGuid.Value).ToList() ?? new List<System.Guid>();
			if (advanceInvoiceGuids.Any())
			{
				// The second query runs only when the first returns false.
				hasSomeAdvanceInvoiceWithRelationToIssuedInvoiceOrAdvanceInvoiceTaxDocument =
					await AdvanceInvoiceTaxDocumentService.ExistsAdvanceInvoiceTaxDocumentForAdvanceInvoiceIdsAsync(advanceInvoiceGuids) ||
						await IssuedInvoiceItemService.ExistsSomeIssuedInvoiceWithRelationToAdvanceInvoiceIdsAsync(advanceInvoiceGuids);

				await RaisePropertyChanged(nameof(IsDatePaymentEditable));
			}
		}
	}
}
