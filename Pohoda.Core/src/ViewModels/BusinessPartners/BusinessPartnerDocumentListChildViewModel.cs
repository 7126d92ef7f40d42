/*
 * Shows the documents of many types that belong to the parent business partner in one list, and
 * keeps that list current through messenger notifications. Each load queries every document type
 * selected in the filter for the partner, the keyword and a page of Take items, starting at that
 * type's own skip. It then merges the results, sorts them newest first and keeps the first Take.
 * The skips count how many documents of each type the list already holds, so the next page
 * continues each query where the shown items end. SetSkipAndLoadList zeroes the skips, clears the
 * items and starts a fresh load, while LoadNextAsync continues from the current skips; a shared
 * cancellation source makes each new load cancel the one before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FluentResults;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.Providers;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.AgendaTypeResolver;
using Pohoda.Core.Util;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using MvvmCross.Commands;
using Velsara.Common.Extensions;
using Pohoda.Core.EntityService.Services;

namespace Pohoda.Core.ViewModels.BusinessPartners
{
	/// <summary>
	/// Child list of a business partner view model; search comes in through Keyword and
	/// SearchFilter, and document edits or deletions made elsewhere come in through
	/// ItemChangedMessage subscriptions.
	/// </summary>
	public class BusinessPartnerDocumentListChildViewModel : FilterableListChildViewModelBase<
		BusinessPartnerViewModel,
		DataModels.BusinessPartner, IDocument,
		DocumentAddressInitParameters,
		BusinessPartnerDocumentListAgendaFilterModel>, ISearchableViewModel
	{

		/// <summary>
		/// Shared by LoadNextAsync and SetSkipAndLoadList: each cancels the source of the previous
		/// load before creating its own, so only the newest load can finish.
		/// </summary>
		private CancellationTokenSource loadCancellationTokenSource;

		/// <summary>
		/// One token per subscribed document type; OnDisposed releases each of them.
		/// </summary>
		private MvxSubscriptionToken invoiceOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken issuedInvoiceCorrectiveTaxDocumentOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken issuedInvoiceDebitNoteOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken issuedInvoiceCreditNoteOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken receivedInvoiceOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken advanceInvoiceOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken advanceInvoiceTaxDocumentOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken receivedOrderOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken receiptCashTransactionOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken expenseCashTransactionOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken saleVoucherOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken issueSlipOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken issuedOfferOnItemChangedMessageSubscriptionToken;
		private MvxSubscriptionToken onReloadItemsMessageSubscriptionToken;

		/// <summary>
		/// Per-type paging offsets: the number of documents of that type already counted into the
		/// list, raised in GetGridData and zeroed in SetSkip.
		/// </summary>
		private int invoiceSkip;
		private int receivedInvoiceSkip;
		private int advanceInvoiceSkip;
		private int advanceInvoiceTaxDocumentSkip;
		private int receiptCashTransactionSkip;
		private int expenseCashTransactionSkip;
		private int saleVoucherSkip;
		private int receivedOrderSkip;
		private int issueSlipSkip;
		private int issuedOfferSkip;

		private DocumentListSectionInfoProvider<IDocument> listSectionInfoProvider;

		private string keyword;

		/// <summary>
		/// Currency symbol or code keyed by currency Guid, built once in the constructor from the
		/// session currencies.
		/// </summary>
		public Dictionary<Guid, string> CurrencySymbolByGuidDictionary { get; set; }

		public override string Title
			=> SharedStrings.BPDocuments;

		public DocumentListSectionInfoProvider<IDocument> ListSectionInfoProvider
			=> listSectionInfoProvider ?? (listSectionInfoProvider = new DocumentListSectionInfoProvider<IDocument>());

		/// <summary>
		/// Text actually sent to every type query; SearchFilter stores the keyword here unchanged,
		/// and setting it directly does not reload.
		/// </summary>
		public string KeywordNormalized { get; set; }
		public string Keyword
		{
			get => keyword;
			set
			{
				keyword = value;
				RaisePropertyChanged(nameof(Keyword));
				// Every assignment starts a search, which resets the skips and reloads from the
				// first page.
				SearchFilter(Keyword);
			}
		}
		public string SearchKeyword => KeywordNormalized;

		/// <summary>
		/// Cleared before the reload in ViewAppearing, so one flag causes one reload.
		/// </summary>
		private bool IsReloadNeeded { get; set; }

		public BusinessPartnerDocumentListChildViewModel()
		{
			invoiceOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoice>>(OnItemChangedMessage);

			// Czech locale lists corrective tax documents, other locales credit and debit notes,
			// so only one of these token sets is ever non-null.
			if (ApplicationLocale.IsCzech)
			{
				issuedInvoiceCorrectiveTaxDocumentOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceCorrectiveTaxDocument>>(OnItemChangedMessage);
			}
			else
			{
				issuedInvoiceCreditNoteOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceCreditNote>>(OnItemChangedMessage);
				issuedInvoiceDebitNoteOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceDebitNote>>(OnItemChangedMessage);
			}

			receivedInvoiceOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<ReceivedInvoice>>(OnItemChangedMessage);
			advanceInvoiceOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<AdvanceInvoice>>(OnItemChangedMessage);
			advanceInvoiceTaxDocumentOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<AdvanceInvoiceTaxDocument>>(OnItemChangedMessage);
			receivedOrderOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<ReceivedOrder>>(OnItemChangedMessage);
			receiptCashTransactionOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<ReceiptCashTransaction>>(OnItemChangedMessage);
			expenseCashTransactionOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<ExpenseCashTransaction>>(OnItemChangedMessage);
			saleVoucherOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<SaleVoucher>>(OnItemChangedMessage);
			issueSlipOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssueSlip>>(OnItemChangedMessage);
			issuedOfferOnItemChangedMessageSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedOffer>>(OnItemChangedMessage);
			// The base list's own reload would run a second load beside SetSkipAndLoadList and count
			// its documents into the skips again, so only this list's reload stays subscribed.
			base.onReloadItemsMessageSubscriptionToken.Dispose();
			// Reload messages go to OnReloadItemsMessage, which resets the skips before loading.
			onReloadItemsMessageSubscriptionToken = Messenger.Subscribe<ReloadItemsMessage>(OnReloadItemsMessage);

			// Needs App.Session.Currencies to be available when the view model is constructed.
			InitializeCurrencySymbolByGuidDictionary();
		}

		public override void HandleParentChange(ParentDataObjectChanged message)
		{
			// Change notifications from any other sender are ignored.
			if (!ReferenceEquals(message.Sender, Parent))
			{
				return;
			}

			SetSkipAndLoadList();
		}

		/// <summary>
		/// The partner's documents do not depend on its fields; the list reloads when the partner
		/// itself is replaced (HandleParentChange).
		/// </summary>
		public override void HandleDataChange(ParentDataChanged message)
		{
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

			// The flag is reset before the reload, so a reload that fails or is cancelled is not
			// repeated on the next appearance.
			if (IsReloadNeeded)
			{
				IsReloadNeeded = false;
				SetSkipAndLoadList();
			}
		}

		private void OnReloadItemsMessage(ReloadItemsMessage message)
			=> SetSkipAndLoadList();

		private void OnItemChangedMessage<TDocument>(ItemChangedMessage<TDocument> message)
		{
			try
			{
				// Actions other than CHANGE and DELETE are ignored; an item that is not an
				// IDocument reaches the handlers as null.
				switch (message.Action)
				{
					case ItemActionEnum.CHANGE:
						UpdateItemInternal(message.Item as IDocument);
						break;
					case ItemActionEnum.DELETE:
						DeleteItemInternal(message.Item as IDocument);
						break;
				}
			}
			catch (Exception ex)
			{
				// Failures while updating or deleting are logged with the view model type and the
				// action, and are not rethrown to the messenger.
				LogProvider.ErrorLog.LogError(LoggedError.Create(ex,
					$"{GetType().Name} - Item - {nameof(OnItemChangedMessage)} - {message.Action}"));
			}
		}

		private void UpdateItemInternal(IDocument item)
		{
			// A message item that was not an IDocument arrives here as null and changes nothing.
			if (item is null)
			{
				return;
			}

			var existingDocument = Items
				.FirstOrDefault(x => x.Guid == item.Guid);

			bool skipReload;

			if (existingDocument is not null)
			{
				var existingDocumentIndex = Items.IndexOf(existingDocument);
				// CheckItemOrderChange returns true only when date and normalized number are
				// unchanged, so skipReload becomes true, and the list reloads, when either of them
				// changed or when the message carries the very instance already listed.
				skipReload = !CheckItemOrderChange(Items[existingDocumentIndex], item);

				// The replacement happens before any reload, so the edited values show at once
				// even while a reload is still running.
				Items[existingDocumentIndex] = item;
			}
			else
			{
				// A document not in the list yet is shown on top right away; the reload that
				// follows rebuilds the real order and the skips.
				Items.Insert(0, item);
				skipReload = true;
			}

			if (skipReload)
			{
				SetSkipAndLoadList();
			}
		}

		protected override async Task<List<IDocument>> GetGridData(CancellationToken token)
		{
			// The type queries run on the thread pool; if the token is already cancelled, Task.Run
			// does not start them.
			var newList = await Task.Run(async () => await LoadDocumentsBySelectedDocumentTypes(token),
				token);

			// A load replaced by a newer one stops here, before it can raise the skips or return
			// items.
			token.ThrowIfCancellationRequested();

			// Skips count only the documents kept after the Take cut, so documents fetched but cut
			// off are fetched again on the next page.
			foreach (var item in newList)
			{
				IncrementSkipByDocumentType(item);
				SetCurrencySymbolForForeignCurrencyDocument(item);
			}

			await RaisePropertyChanged(nameof(IsListEmpty));
			return newList;
		}

		protected override bool CheckItemOrderChange(IDocument oldItem, IDocument newItem)
		{
			// Comparing an instance with itself would always report equal values even if it was
			// edited in place, so this case counts as a possible order change.
			if (ReferenceEquals(oldItem, newItem))
			{
				return false;
			}

			// Date and DocumentNumberNormalized are the keys LoadDocumentsBySelectedDocumentTypes
			// sorts by; the item keeps its place only if both are equal.
			return oldItem.Date == newItem.Date
				   && oldItem.DocumentNumberNormalized == newItem.DocumentNumberNormalized;
		}

		protected override void DeleteItemInternal(IDocument item)
		{
			// Matching is by Guid, not by reference; a document that is not in the list is
			// ignored.
			var existingDocument = Items.FirstOrDefault(x => x.Guid == item.Guid);

			if (existingDocument is not null)
			{
				Items.Remove(existingDocument);
			}
		}

		private static T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

		protected override async Task ItemSelectedAction(IDocument item)
		{
			var parentDataMessage = new NavigationParentItemDetail
			{
				Guid = item.Guid
			};

			// The detail view model type depends on the document type, and navigation passes only
			// the document Guid.
			var viewModelType = Resolve<IAgendaTypeResolver>()
				.GetDetailViewModelByDocumentTypeEnum(item.DocumentType);

			await NavigateToAsync(viewModelType, parentDataMessage);
		}

		private void InitializeCurrencySymbolByGuidDictionary()
			=> CurrencySymbolByGuidDictionary = App.Session.Currencies.ToDictionary(c => c.Guid, c => c.GetSymbolOrCode());

		protected override void OnDisposed()
		{
			if (invoiceOnItemChangedMessageSubscriptionToken is not null)
			{
				invoiceOnItemChangedMessageSubscriptionToken.Dispose();
				invoiceOnItemChangedMessageSubscriptionToken = null;
			}

			if (receivedInvoiceOnItemChangedMessageSubscriptionToken is not null)
			{
				receivedInvoiceOnItemChangedMessageSubscriptionToken.Dispose();
				receivedInvoiceOnItemChangedMessageSubscriptionToken = null;
			}

			if (advanceInvoiceOnItemChangedMessageSubscriptionToken is not null)
			{
				advanceInvoiceOnItemChangedMessageSubscriptionToken.Dispose();
				advanceInvoiceOnItemChangedMessageSubscriptionToken = null;
			}

			if (advanceInvoiceTaxDocumentOnItemChangedMessageSubscriptionToken is not null)
			{
				advanceInvoiceTaxDocumentOnItemChangedMessageSubscriptionToken.Dispose();
				advanceInvoiceTaxDocumentOnItemChangedMessageSubscriptionToken = null;
			}

			if (receivedOrderOnItemChangedMessageSubscriptionToken is not null)
			{
				receivedOrderOnItemChangedMessageSubscriptionToken.Dispose();
				receivedOrderOnItemChangedMessageSubscriptionToken = null;
			}

			if (receiptCashTransactionOnItemChangedMessageSubscriptionToken is not null)
			{
				receiptCashTransactionOnItemChangedMessageSubscriptionToken.Dispose();
				receiptCashTransactionOnItemChangedMessageSubscriptionToken = null;
			}

			if (expenseCashTransactionOnItemChangedMessageSubscriptionToken is not null)
			{
				expenseCashTransactionOnItemChangedMessageSubscriptionToken.Dispose();
				expenseCashTransactionOnItemChangedMessageSubscriptionToken = null;
			}

			if (saleVoucherOnItemChangedMessageSubscriptionToken is not null)
			{
				saleVoucherOnItemChangedMessageSubscriptionToken.Dispose();
				saleVoucherOnItemChangedMessageSubscriptionToken = null;
			}

			if (issueSlipOnItemChangedMessageSubscriptionToken is not null)
			{
				issueSlipOnItemChangedMessageSubscriptionToken.Dispose();
				issueSlipOnItemChangedMessageSubscriptionToken = null;
			}

			if (issuedOfferOnItemChangedMessageSubscriptionToken is not null)
			{
				issuedOfferOnItemChangedMessageSubscriptionToken.Dispose();
				issuedOfferOnItemChangedMessageSubscriptionToken = null;
			}

			if (onReloadItemsMessageSubscriptionToken is not null)
			{
				onReloadItemsMessageSubscriptionToken.Dispose();
				onReloadItemsMessageSubscriptionToken = null;
			}

			// These three depend on the locale branch in the constructor, so only some of them
			// were ever assigned, which is why they use the null-conditional call.
			issuedInvoiceCorrectiveTaxDocumentOnItemChangedMessageSubscriptionToken?.Dispose();
			issuedInvoiceCorrectiveTaxDocumentOnItemChangedMessageSubscriptionToken = null;

			issuedInvoiceCreditNoteOnItemChangedMessageSubscriptionToken?.Dispose();
			issuedInvoiceCreditNoteOnItemChangedMessageSubscriptionToken = null;

			issuedInvoiceDebitNoteOnItemChangedMessageSubscriptionToken?.Dispose();
			issuedInvoiceDebitNoteOnItemChangedMessageSubscriptionToken = null;

			base.OnDisposed();
		}

		/// <summary>
		/// LoadNextAsync cancels any load in progress but does not reset the skips; the reset
		/// happens in SetSkipAndLoadList.
		/// </summary>
		public override async Task LoadNextAsync()
		{
			loadCancellationTokenSource?.Cancel();
			loadCancellationTokenSource = new CancellationTokenSource();

			// Loads with the current skips, so the new page continues after the documents already
			// listed.
			await LoadListAsync(loadCancellationTokenSource.Token);
		}

		private async Task<List<IDocument>> LoadDocumentsBySelectedDocumentTypes(CancellationToken token)
		{
			var newList = new List<IDocument>();
			// With no type selected, no query runs and the load returns an empty list.
			var selectedDocuments = FilterModel.BusinessPartnerDocumentListDocumentTypeFilterSectionModel.SelectedDocumentTypes;

			// The order of these checks only sets the order in which queries run; the merged list
			// is sorted afterwards.
			if (DocumentTypeForFilterEnum.Invoice.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadInvoices(token));
			}

			if (DocumentTypeForFilterEnum.ReceivedInvoice.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadReceivedInvoices(token));
			}

			if (DocumentTypeForFilterEnum.AdvanceInvoice.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadAdvanceInvoices(token));
			}

			if (DocumentTypeForFilterEnum.AdvanceInvoiceTaxDocument.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadAdvanceInvoiceTaxDocuments(token));
			}

			if (DocumentTypeForFilterEnum.ReceiptCashTransaction.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadCashTransactions(token, TransactionTypeEnum.Receipt));
			}

			if (DocumentTypeForFilterEnum.ExpenseCashTransaction.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				// Expense cash transactions are the Issue direction of the same cash transaction
				// query.
				newList.AddRange(await LoadCashTransactions(token, TransactionTypeEnum.Issue));
			}

			if (DocumentTypeForFilterEnum.SaleVoucher.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadSaleVouchers(token));
			}

			if (DocumentTypeForFilterEnum.ReceivedOrder.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadReceivedOrders(token));
			}

			if (DocumentTypeForFilterEnum.IssueSlip.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadIssueSlips(token));
			}

			if (DocumentTypeForFilterEnum.IssuedOffer.In(selectedDocuments.Select(v => v.DocumentType)))
			{
				newList.AddRange(await LoadIssuedOffers(token));
			}

			// Example with Take 20: invoices and received invoices each return 20, giving 40; if
			// the first 20 after sorting are 12 invoices and 8 received invoices, GetGridData sets
			// invoiceSkip to 12 and receivedInvoiceSkip to 8, and the other 20 are fetched again
			// later.
			return newList
				.OrderByDescending(x => x.Date)
				.ThenByDescending(x => x.DocumentNumberNormalized)
				.Take(Take)
				.ToList();
		}

		private async Task<List<IssuedInvoice>> LoadInvoices(CancellationToken token)
		{
			// A fresh default filter is created on every call, so settings from an earlier load
			// never carry over into the next one.
			var agendaFilter = Resolve<IAgendaFilterProvider<IssuedInvoiceAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, invoiceSkip);
			// Only issued, received and advance invoices take the payment state filter of this
			// list.
			ModifyPaymentFilterSectionModel(agendaFilter.PaymentFilterSectionModel);

			var agendaService = Resolve<IssuedInvoiceService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<ReceivedInvoice>> LoadReceivedInvoices(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<ReceivedInvoiceAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, receivedInvoiceSkip);
			ModifyPaymentFilterSectionModel(agendaFilter.PaymentFilterSectionModel);

			var agendaService = Resolve<ReceivedInvoiceService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<AdvanceInvoice>> LoadAdvanceInvoices(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<AdvanceInvoiceAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, advanceInvoiceSkip);
			ModifyPaymentFilterSectionModel(agendaFilter.PaymentFilterSectionModel);

			var agendaService = Resolve<AdvanceInvoiceService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<AdvanceInvoiceTaxDocument>> LoadAdvanceInvoiceTaxDocuments(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<AdvanceInvoiceTaxDocumentAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, advanceInvoiceTaxDocumentSkip);

			var agendaService = Resolve<AdvanceInvoiceTaxDocumentService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<CashTransaction<CashTransactionItem>>> LoadCashTransactions(CancellationToken token,
			TransactionTypeEnum transactionType)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<CashTransactionAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			// Exactly one direction flag is set, so each call returns only receipts or only
			// issues; any other value throws.
			switch (transactionType)
			{
				case TransactionTypeEnum.Receipt:
					agendaFilter.CashTransactionTypeFilterSectionModel.IsReceipt = true;
					agendaFilter.CashTransactionTypeFilterSectionModel.IsIssue = false;
					break;
				case TransactionTypeEnum.Issue:
					agendaFilter.CashTransactionTypeFilterSectionModel.IsIssue = true;
					agendaFilter.CashTransactionTypeFilterSectionModel.IsReceipt = false;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(transactionType), transactionType, null);
			}

			// The skip is chosen by direction, matching how IncrementSkipByDocumentType counts
			// cash transactions.
			SetFilterSections(agendaFilter, transactionType == TransactionTypeEnum.Receipt ? receiptCashTransactionSkip : expenseCashTransactionSkip);

			var agendaService = Resolve<CashTransactionService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<SaleVoucher>> LoadSaleVouchers(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<SaleVoucherAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, saleVoucherSkip);
			// Set after SetFilterSections and replaces the default section with every voucher kind
			// enabled, so the type filter hides none of them.
			agendaFilter.SaleVoucherTypeFilterSectionModel = new SaleVoucherTypeFilterSectionModel
			{
				IsSaleVoucher = true,
				IsDeposit = true,
				IsWithdrawal = true,
				IsPartiallyRefundedDocument = true,
				IsRefundedDocument = true,
				IsRefundingDocument = true,
				IsRefundingDocumentWithoutBinding = true
			};

			var agendaService = Resolve<SaleVoucherService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<ReceivedOrder>> LoadReceivedOrders(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<ReceivedOrderAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, receivedOrderSkip);

			// Every order status is enabled, so no order of the partner is hidden by its status.
			agendaFilter.OrderStatusFilterSectionModel = new OrderStatusFilterSectionModel
			{
				ShowFinished = true,
				ShowPartiallyFinished = true,
				ShowPermanentOrder = true,
				ShowUnfinished = true,
				ShowUnfinishedAfterEndDate = true
			};

			var agendaService = Resolve<ReceivedOrderService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<IssueSlip>> LoadIssueSlips(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<IssueSlipAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, issueSlipSkip);

			var agendaService = Resolve<IssueSlipService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private async Task<List<IssuedOffer>> LoadIssuedOffers(CancellationToken token)
		{
			var agendaFilter = Resolve<IAgendaFilterProvider<IssuedOfferAgendaFilterModel>>()
				.DoWithoutFilterStatus()
				.CreateDefaultFilter(FilterAgendaTypeEnum.Unknown);

			SetFilterSections(agendaFilter, issuedOfferSkip);

			// Every offer status is enabled, so no offer of the partner is hidden by its status.
			agendaFilter.IssuedOfferStatusFilterSectionModel = new IssuedOfferStatusFilterSectionModel
			{
				ShowUnfinished = true,
				ShowFinished = true,
				ShowPartiallyFinished = true,
				ShowPermanentDocument = true,
				ShowRejected = true,
				ShowSentForApproval = true,
				ShowUnfinishedAfterEndDate = true
			};

			var agendaService = Resolve<IssuedOfferService>();
			return await agendaService.LoadGridDataAsync(agendaFilter, token);
		}

		private void SetFilterSections(DocumentAgendaFilterModel documentAgendaFilterModel, int skip)
		{
			// The issue date section is replaced by a new, default date component on every load.
			documentAgendaFilterModel.IssueDateFromToFilterSectionModel = new IssueDateFromToFilterSectionModel
			{
				DateFromToFilter = new DateFromToFilterComponentModel()
			};
			// The partner comes from the parent view model; with no partner data the id is null.
			documentAgendaFilterModel.BusinessPartnerSearchedTextFilterSectionModel.SearchedEntityId = Parent.Data?.Guid;
			documentAgendaFilterModel.SearchedTextFilterSectionModel.SearchedText = KeywordNormalized;
			documentAgendaFilterModel.PagingInfo.SkipCount = skip;
			// Each type asks for a full Take, because after merging and sorting any one type alone
			// may fill the whole page.
			documentAgendaFilterModel.PagingInfo.TakeCount = Take;
		}

		private void ModifyPaymentFilterSectionModel(PaymentFilterSectionModel paymentFilterSectionModel)
		{
			// Copies the paid, overdue and unpaid choices from this list's filter model onto the
			// agenda's payment section.
			paymentFilterSectionModel.ShowPaid = FilterModel.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel.ArePaidDocumentsVisible;
			paymentFilterSectionModel.ShowOverdue = FilterModel.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel.AreOverdueDocumentsVisible;
			paymentFilterSectionModel.ShowUnpaid = FilterModel.BusinessPartnerDocumentListDocumentPaymentStateFilterSectionModel.AreUnpaidDocumentsVisible;
		}

		private void SetCurrencySymbolForForeignCurrencyDocument(IDocument document)
		{
			if (document is not IForeignCurrencyDocument foreignCurrencyDocument)
			{
				return;
			}

			// A currency Guid missing from the dictionary gives null, and a missing or blank
			// symbol leaves the document's CurrencySymbol unchanged.
			var currencySymbol = CurrencySymbolByGuidDictionary.GetValueOrDefault(foreignCurrencyDocument.CurrencyGuid);
			if (currencySymbol.IsNullOrWhiteSpace())
			{
				return;
			}

			foreignCurrencyDocument.CurrencySymbol = currencySymbol;
		}

		/// <summary>
		/// Receipt and expense cash transactions are loaded by two separate queries, so each
		/// direction counts into its own skip. Types not listed here leave every skip unchanged.
		/// </summary>
		private void IncrementSkipByDocumentType(IDocument document)
		{
			// The receipt case must come before the general cash transaction case; any cash
			// transaction that is not a receipt counts as an expense.
			switch (document)
			{
				case IIssuedInvoice:
					++invoiceSkip;
					break;
				case ReceivedInvoice:
					++receivedInvoiceSkip;
					break;
				case AdvanceInvoice:
					++advanceInvoiceSkip;
					break;
				case AdvanceInvoiceTaxDocument:
					++advanceInvoiceTaxDocumentSkip;
					break;
				case ICashTransaction { TransactionType: TransactionTypeEnum.Receipt }:
					++receiptCashTransactionSkip;
					break;
				case ICashTransaction:
					++expenseCashTransactionSkip;
					break;
				case SaleVoucher:
					++saleVoucherSkip;
					break;
				case ReceivedOrder:
					++receivedOrderSkip;
					break;
				case IssueSlip:
					++issueSlipSkip;
					break;
				case IssuedOffer:
					++issuedOfferSkip;
					break;
			}
		}

		public override void SearchFilter(string passedKeyword)
		{
			// The keyword is stored without any change, then the list restarts from the first page
			// with it.
			KeywordNormalized = passedKeyword;
			SetSkipAndLoadList();
		}

		protected override void Resort()
			=> SearchFilter(string.Empty);

		private async void SetSkipAndLoadList()
		{
			// Cancelling first stops an older load before it can raise skips that SetSkip is about
			// to zero.
			loadCancellationTokenSource?.Cancel();
			loadCancellationTokenSource = new CancellationTokenSource();

			// Must run before the load starts, so every type query begins at offset zero.
			SetSkip();
			// Through LoadList, which lets the cancelled earlier load end quietly.
			LoadList(loadCancellationTokenSource.Token);
		}

		private void SetSkip()
		{
			// Zeroes every per-type offset together; a skip left over from the previous keyword or
			// partner would start that type's query too late.
			invoiceSkip = receivedInvoiceSkip = advanceInvoiceSkip =
				advanceInvoiceTaxDocumentSkip = receiptCashTransactionSkip = expenseCashTransactionSkip = saleVoucherSkip = receivedOrderSkip =
					issueSlipSkip = issuedOfferSkip = 0;

			// The items are dropped together with the skips, so the list is never left holding
			// documents the zeroed skips no longer count.
			Items = null;
		}

		protected override bool CheckItemOwnership(IDocument item)
			=> throw new NotImplementedException();

		public override List<string> GetActionList(IDocument item)
		{
			// A new empty list is returned on each call, so documents in this list offer no item
			// actions.
			return new List<string>();
		}

		public override Task DeleteItem(IDocument item, CancellationToken token)
			=> throw new NotImplementedException();
	}
}
