/*
 * Drives the receipt cash transaction editor and its round trip through the payment picker. The
 * pay command snapshots the items, totals the liquidated amounts per invoice, places them in
 * NavigationStaticCache and opens the picker. When a SELECTED message returns for the same
 * document, items missing from that snapshot are queued for deletion, and the returned document
 * replaces Data before the recapitulation is recalculated. Liquidation items can be added only
 * while every item points to an invoice or advance invoice and the document is not in a foreign
 * currency.
 */
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using MvvmCross.Commands;

using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.ViewModels.Messaging;

using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;

using Plugin.Connectivity;

namespace Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction
{
	public class ReceiptCashTransactionViewModel : CashTransactionViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem,
		ReceiptCashTransactionViewModel, ReceiptCashTransactionFactory, ReceiptCashTransactionItemViewModel, ReceiptCashTransactionNumericalSerie>
	{
		private List<LiquidatedDocumentInfo> originalLiquidatedAmounts;

		private List<ReceiptCashTransactionItem> originalItems;

		/// <inheritdoc/>
		public override string Title => SharedStrings.ReceiptCashTransactionTitle;

		/// <inheritdoc/>
		public override bool CanAddLiquidationItem => !ItemsViewModel.Items
				.Any(x => x.Data.AdvanceInvoiceGuid == null &&
						  x.Data.InvoiceGuid == null) &&
				!Data.IsDocumentInForeignCurrency;

		/// <inheritdoc/>
		public override ICommand PayDocumentCommand => new MvxAsyncCommand(async () =>
		{
			// Offline, the command stops after showing a message, before any amount is computed or
			// the cache is touched.
			if (!CrossConnectivity.Current.IsConnected)
			{
				await UserInteractionService.ShowMessageAsync(SharedStrings.PayWithCashTransactionNoInternetConnection);
				return;
			}

			var currentlyLiquidatedAmounts = ComputeLiquidatedAmounts();

			var liquidatedAmountDifferences = ComputeLiquidatedAmountDifference(OriginalLiquidatedAmounts, currentlyLiquidatedAmounts);

			// This snapshot lets the SELECTED handler find which items the picker's returned
			// document no longer contains, so it must be taken before navigating.
			OriginalItems = new List<ReceiptCashTransactionItem>(Data.Items);

			// The cache is set before navigation so the picker can read the document and both
			// amount lists; Data is passed as the current instance.
			NavigationStaticCache.CachedObject = new DocumentPaymentPickerTransferData<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem>(Data, currentlyLiquidatedAmounts,
				liquidatedAmountDifferences);

			await NavigateTo<DocumentPaymentPickerViewModel<DataModels.Documents.ReceiptCashTransaction, ReceiptCashTransactionItem>>(new NavigationParentItemDetail());
		});

		/// <inheritdoc/>
		protected override void LoadChildrenViewModels()
		{
			HeaderViewModel = new ReceiptCashTransactionHeaderChildViewModel();
			DetailViewModel = new ReceiptCashTransactionDetailChildViewModel();
			NoteViewModel = new ReceiptCashTransactionNoteChildViewModel();
			// The SELECTED handler casts ItemsViewModel to the receipt item list, so this section
			// must stay that type.
			ItemsViewModel = new ReceiptCashTransactionItemListChildViewModel();
			VatViewModel = new ReceiptCashTransactionVatChildViewModel();
		}

		/// <inheritdoc/>
		protected override async Task BeforeSynchronizeUpdatedEntityToApi()
		{
			// The flag is cleared before printing, so a later synchronization of the same editor
			// does not print again.
			if (InitParameters.IsOpenedFromLiquidation)
			{
				this.InitParameters.IsOpenedFromLiquidation = false;
				await ProcessPrint(Data);
			}
		}

		/// <inheritdoc/>
		protected override void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base._data_PropertyChanged(sender, e);

			// CanAddLiquidationItem reads IsDocumentInForeignCurrency, so it is re-raised whenever
			// the exchange rate or its quantity changes.
			if (e.PropertyName.In(nameof(Data.ExchangeRate), nameof(Data.ExchangeRateQuantity)))
			{
				RaisePropertyChanged(nameof(CanAddLiquidationItem));
			}
		}

		/// <inheritdoc/>
		protected override void OnItemChangedMessage(ItemChangedMessage<DataModels.Documents.ReceiptCashTransaction> message)
		{
			// Before a document is loaded, every message is dropped, including those meant for the
			// base handler.
			if (Data == null)
			{
				return;
			}

			switch (message.Action)
			{
				case ItemActionEnum.SELECTED:
					{
						// A selection for another document is ignored here and is not passed to
						// the base handler either.
						if (message.Item.Guid == Data.Guid)
						{
							// Keeps originals whose Guid is absent from the returned items; for
							// example, originals A, B, C and returned B, C, D queue only A.
							var itemsToDelete = OriginalItems.Where(originalItem =>
															message.Item.Items.All(newItem => originalItem.Guid != newItem.Guid));

							(ItemsViewModel as ReceiptCashTransactionItemListChildViewModel).ItemsToDelete.AddRange(itemsToDelete);
							// Flags are set and Data is swapped before recalculating, so the
							// totals reflect the returned items.
							WasChanged = true;
							FromPicker = true;
							Data = message.Item;
							RecalculateDocumentRecapitulation(DocumentCalculationReason.Unspecified);
							ItemsViewModel.RaisePropertyChanged(nameof(ItemsViewModel.TotalPrice));
						}
						break;
					}

				default:
					base.OnItemChangedMessage(message);
					break;
			}
		}

		protected override List<LiquidatedDocumentInfo> ComputeLiquidatedAmounts()
		{
			// Sums Price plus PriceVAT per issued invoice; for example, items of 100 + 21 and 50 +
			// 10.5 on one invoice give a single entry of 181.5.
			var liquidatedInvoices = Data.Items.Where(i => i.InvoiceGuid != null)
				.GroupBy(i => i.InvoiceGuid.Value)
				.Select(g => new LiquidatedDocumentInfo(g.Key, DocumentTypeEnum.IssuedInvoice, g.Sum(i => i.Price + i.PriceVAT)));

			// Advance invoices are grouped the same way, and an item carrying both Guids counts in
			// both groups.
			var liquidatedAdvanceInvoices = Data.Items.Where(i => i.AdvanceInvoiceGuid != null)
				.GroupBy(i => i.AdvanceInvoiceGuid.Value)
				.Select(g => new LiquidatedDocumentInfo(g.Key, DocumentTypeEnum.AdvanceInvoice, g.Sum(i => i.Price + i.PriceVAT)));

			// Issued invoice entries come first, then advance invoice entries; items with neither
			// Guid contribute nothing.
			return liquidatedInvoices.Concat(liquidatedAdvanceInvoices).ToList();
		}

		protected override ReceiptCashTransactionViewModel GetParentViewModel()
		{
			// The view model serves as its own parent, matching the self-referencing generic
			// argument.
			return this;
		}
	}
}
