/*
 * Lists EET information for sale vouchers and receipt cash transactions, filtered by keyword and a
 * set of EET statuses, and loads it page by page through EetDocumentInfoService. Change messages
 * for both document types update, move or remove single rows while the view is shown. While it is
 * hidden, they only mark the data for a reload on the next appearance. Selecting a row opens the
 * matching document view. HandleSendAllToEet sends every pending document in sequence and reports
 * a summary. The companion extension class serves EET document view models when sending, printing
 * and locking EET-related fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Eet;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using Velsara.Eet.Constants;

namespace Pohoda.Core.ViewModels.Documents
{
	[RootViewModel]
	public class EetDocumentInfoListViewModel : ListWithMenuViewModelBase<EetDocumentInfo, NavigationParentItemDetail>
	{
		public bool IsDisplayed { get; private set; }

		/// <summary>
		/// The two subscription tokens are kept so that OnDisposed can end both subscriptions.
		/// </summary>
		protected MvxSubscriptionToken onDocumentChangedMessageSaleVoucherSubscriptionToken;
		protected MvxSubscriptionToken onDocumentChangedMessageCashTransactionSubscriptionToken;

		/// <summary>
		/// Set when a change arrives while the view is hidden or cannot be matched to a row.
		/// EnsureDataUpToDate consumes it.
		/// </summary>
		private bool isDataReloadNeeded = false;
		/// <summary>
		/// True for the whole run of HandleSendAllToEet. While set, rows that move are not scrolled
		/// into view.
		/// </summary>
		private bool isDocumentBatchSendingInProgress;

		/// <summary>
		/// The flag is cleared before the search is awaited. A call made during the reload
		/// therefore returns at once, and a change that sets the flag again during the reload
		/// causes one more reload later.
		/// </summary>
		private async Task EnsureDataUpToDate()
		{
			if (!isDataReloadNeeded) return;

			isDataReloadNeeded = false;
			await SearchFilterAsync(NormalizedKeyword);
		}

		/// <summary>
		/// Stays null until the first LoadListAsync fills it with the pending statuses.
		/// </summary>
		HashSet<DocumentEetStatusEnum> SelectedDocumentEetStatuses { get; set; }

		public override string Title => SharedStrings.EetAgendaTitle;

		protected override async Task ViewAppearedAsync()
		{
			await base.ViewAppearedAsync();
			// Marked as displayed before the pending reload, so change messages that arrive during
			// it are applied directly instead of being deferred.
			IsDisplayed = true;
			await EnsureDataUpToDate();
		}
		public override void ViewDisappeared()
		{
			IsDisplayed = false;
			base.ViewDisappeared();
		}

		protected override void SubscribeItemChangedMessage()
		{
			// Both document types are routed to the same handler through IEetDocument.
			onDocumentChangedMessageSaleVoucherSubscriptionToken = this.Messenger.Subscribe<ItemChangedMessage<DataModels.Documents.SaleVoucher>>(async e => await OnDocumentChangedMessage(e.Action, e.Item));
			onDocumentChangedMessageCashTransactionSubscriptionToken = this.Messenger.Subscribe<ItemChangedMessage<ReceiptCashTransaction>>(async e => await OnDocumentChangedMessage(e.Action, e.Item));
		}

		protected override void OnDisposed()
		{
			// Each token is disposed and then nulled, so a repeated call does nothing further.
			if (onDocumentChangedMessageSaleVoucherSubscriptionToken != null)
			{
				onDocumentChangedMessageSaleVoucherSubscriptionToken.Dispose();
				onDocumentChangedMessageSaleVoucherSubscriptionToken = null;
			}
			if (onDocumentChangedMessageCashTransactionSubscriptionToken != null)
			{
				onDocumentChangedMessageCashTransactionSubscriptionToken.Dispose();
				onDocumentChangedMessageCashTransactionSubscriptionToken = null;
			}
			base.OnDisposed();
		}

		private async Task OnDocumentChangedMessage(ItemActionEnum action, IEetDocument document)
		{
			if (!IsDisplayed)
			{
				// Pokud je obrazovka s agendou aktuálně na pozadí, tak se znamení požadavek k aktualizaci dat
				// Aktualizace jde pak vyvolat při opětovném zobrazení položky
				// Je to proto, aby se neprováděla aktualizace dat na agedně, pokud jí uživatel aktuálně nepoužívá
				isDataReloadNeeded = true;
				return;
			}
			var documentInList = Items.FirstOrDefault(i => i.Guid == document?.Guid);
			// A delete only removes the row when it is found and never triggers a reload.
			if (action == ItemActionEnum.DELETE)
			{
				if (documentInList != null) Items.Remove(documentInList);
				return;
			}
			if (documentInList == null)
			{
				// Odeslaná položka nemohla být jednoznačně přiřazena do seznamu
				// Vyvolá se tedy aktualizace seznamu celého
				// Nemělo by se ale stávat v situacích, kdy se ukládá pouze jeden dokument
				// K tomu může docházet v situaci, kdy se odešle ve filtrech agendy prázdné číslo dokumentu, poté se na dokument pohlíží jako na stopro neuložený (žádné úložiště nezná jeho číslo v seznamu uložených dokumentů)
				isDataReloadNeeded = true;
				await EnsureDataUpToDate();
				return;
			}

			// The row is rebuilt from the changed document to learn its new sort position.
			var recreatedEetDocumentInfo = EetDocumentInfo.CreateFromDocument(document);

			if (recreatedEetDocumentInfo.CompareTo(documentInList) == 0)
			{
				// pokud je řazení aktuálního dokumentu i v opětovně vytvořeném documentInfo stejné, tak je stačí pouze aktualizovat a není nutné hledat nový index
				documentInList.UpdateFromDocument(document);
				return;
			}

			// hledání nového indexu
			var newIndex = 0;
			// The offset becomes -1 when the loop passes the edited row's own entry before the
			// stop point, because removing that entry shifts later indices down by one. Example:
			// in [A,B,X,C,D], X now sorts between C and D. The loop passes A and B, skips X
			// (offset -1), passes C and stops at D with index 4, giving 3. After removing X,
			// inserting at 3 yields [A,B,C,X,D].
			var addToNewIndexWhenFound = 0;
			while (newIndex < Items.Count)
			{
				var item = Items[newIndex];
				if (item.Guid == recreatedEetDocumentInfo.Guid)
				{
					// pokud narazí na aktuálně upravovaný dokument, tak ho přeskočí a nastaví newIndex - 1 (Když se přidá 0, tak je to newIndex)
					addToNewIndexWhenFound = -1;
					newIndex++;
					continue;
				}
				// Stops before the first row that does not sort ahead of the rebuilt one. If no
				// such row exists, the index ends at Items.Count.
				if (recreatedEetDocumentInfo.CompareTo(item) <= 0)
				{
					break;
				}
				newIndex++;
			}
			newIndex = newIndex + addToNewIndexWhenFound;

			if (newIndex == Items.IndexOf(documentInList))
			{
				// dokument zůstává na stejném indexu, pouze se na něm nahradí
				// mohlo by docházet k problémům s RecyclerViewem, kde se animuje update při volání Items[newIndex] = recreatedEetDocumentInfo;
				Items[newIndex] = recreatedEetDocumentInfo;
			}
			else
			{
				// je nutné odstranit starý záznam a vložit ho na novou pozici

				Items.Remove(documentInList);
				Items.Insert(newIndex, recreatedEetDocumentInfo);
				if (!isDocumentBatchSendingInProgress) ScrollToPosition(newIndex); // Pozice se nesrolluje v případě, že je posílání aktivní
			}
		}

		private DateTime? TrimToMilliSeconds(DateTime? dateTime)
		{
			// Odstranění dat od setin milisec dále. Stejně jsou hodnoty v uložených dokumentech zaokrouhleny pouze na sekundy.
			return !dateTime.HasValue ? (DateTime?)null : dateTime.Value.AddTicks(-dateTime.Value.Ticks % 10000);
		}
		/// <summary>
		/// The order counts as changed only when EetSaleDate changes, that is when a value appears,
		/// vanishes or differs. Two nulls count as unchanged.
		/// </summary>
		protected override bool CheckItemOrderChange(EetDocumentInfo oldItem, EetDocumentInfo newItem)
		{
			var oldTime = oldItem.EetSaleDate;
			var newTime = newItem.EetSaleDate;
			return (oldTime.HasValue != newTime.HasValue) || (oldTime.HasValue && oldTime.Value != newTime.Value);
		}

		/// <summary>
		/// Copied into a new set on first load, so toggling statuses never alters this source.
		/// </summary>
		private static readonly IEnumerable<DocumentEetStatusEnum> PreselectedEetStatuses = EetConstants.PendingEetDocumentStatuses;

		public async Task ToggleFilteredEetStatus(DocumentEetStatusEnum status)
		{
			if (SelectedDocumentEetStatuses.Contains(status))
			{
				SelectedDocumentEetStatuses.Remove(status);
			}
			else
			{
				SelectedDocumentEetStatuses.Add(status);
			}
			// The search is rerun so that the list reflects the new status set.
			await SearchFilterAsync(Keyword);
		}

		public bool IsFilteredEetStatusSelected(DocumentEetStatusEnum status) => SelectedDocumentEetStatuses.Contains(status);

		protected override async Task LoadListAsync(int skip, CancellationToken cancelToken)
		{
			SelectedDocumentEetStatuses ??= new HashSet<DocumentEetStatusEnum>(PreselectedEetStatuses);
			// skip is a page number: with Take 20, skip 2 requests records starting at offset 40.
			var result = await Mvx.IoCProvider.Resolve<EetDocumentInfoService>().GetEetDocumentInfoGridDataAsync(NormalizedKeyword, SelectedDocumentEetStatuses, skip * Take, Take, cancelToken);

			UpdateRecordListWithLoadedRecords(skip, result);
		}

		public async Task<List<EetDocumentInfoStatusFilterItem>> GetEetStatusFilterItems()
		{
			var eetStatusTextConverter = new DocumentEetStatusValueConverter();
			var documentCountsByStatus = await GetDocumentCountsByStatus();
			// Eight statuses in a fixed display order. Each label shows the converted status name
			// and its count for the current keyword, using 0 for a status missing from the counts.
			// An item is checked when its status is currently selected.
			var filterItems = Enumerables.
				Create(
				DocumentEetStatusEnum.InvalidData,
				DocumentEetStatusEnum.Error,
				DocumentEetStatusEnum.Waiting,
				DocumentEetStatusEnum.SimplifiedMode,
				DocumentEetStatusEnum.SuccessWithWarning,
				DocumentEetStatusEnum.Success,
				DocumentEetStatusEnum.DoNotSend,
				DocumentEetStatusEnum.DoNotEnter).
				Select(s => new EetDocumentInfoStatusFilterItem
				{
					EetStatus = s,
					Text = $"{eetStatusTextConverter.Convert(s, typeof(string), null, CultureInfo.CurrentCulture)} ({documentCountsByStatus.GetValueOrDefault(s)})",
					IsChecked = IsFilteredEetStatusSelected(s)
				}).
				ToList();

			// A usage event is logged on every call that builds these items.
			LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("FilterUsed_EetDocumentStatus"));
			return filterItems;
		}

		public async Task<Dictionary<DocumentEetStatusEnum, int>> GetDocumentCountsByStatus()
		{
			return await Mvx.IoCProvider.Resolve<EetDocumentInfoService>().GetEetDocumentCountsByStatusAsync(NormalizedKeyword);
		}

		public Task<List<EetDocumentInfo>> GetAllPendingEetDocuments()
		{
			return Mvx.IoCProvider.Resolve<EetDocumentInfoService>().GetPendingEetDocumentsAsync();
		}

		public override ICommand ItemSelected =>
			new MvxCommand<EetDocumentInfo>(item =>
			{
				// A null selection is ignored, and document types other than the two listed open
				// nothing.
				if (item == null)
				{
					return;
				}
				var navigationParent = new NavigationParentItemDetail
				{
					Guid = item.Guid,
					IsOpenedFromEetAgenda = true
				};
				switch (item.DocumentType)
				{
					case DocumentTypeForFilterEnum.ReceiptCashTransaction:
						NavigateTo<ReceiptCashTransactionViewModel>(navigationParent);
						break;
					case DocumentTypeForFilterEnum.SaleVoucher:
						NavigateTo<SaleVoucherViewModel>(navigationParent);
						break;
				}
			});

		public async void HandleSendAllToEet()
		{
			// Rights are checked before the batch flag is set, so a denied user changes nothing.
			if (!await Mvx.IoCProvider.Resolve<Services.UserCompanyRightsCheck.IUserCompanyRightsCheckService>().CanExecuteSendToEet())
			{
				return;
			}

			try
			{
				isDocumentBatchSendingInProgress = true;
				await SendAllToEet();
			}
			catch (AppException ex) when (ex.ExceptionType.In(new string[] { "EetCertificateAccessDenied", "EetCertificateMissing" }))
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, SharedStrings.EetCertificateNotSelectedChooseInSettings);
			}
			catch (Exception)
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, SharedStrings.EetDocumentUnspecifiedError);
			}
			finally
			{
				isDocumentBatchSendingInProgress = false;
			}
		}

		private async Task SendAllToEet()
		{
			// Preconditions are checked in order: sync idle, sending possible, certificate valid,
			// settings complete. The first one that fails shows its message and ends the run
			// before anything is sent.
			if (SyncManager.IsBusy)
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, SharedStrings.EetCannotSendDocumentsBecauseOfSync);
				return;
			}
			if (!MPohodaEetClient.CanSendToEet())
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, SharedStrings.EetCannotSendDocumentsCheckSettings);
				return;
			}

			var client = await MPohodaEetClient.GetInstance();

			if (!client.IsCertificateValid())
			{
				await Mvx.IoCProvider.Resolve<EetResultDisplayService>().DisplayErrorMessage(ErrorType.EetCertificateRead, SharedStrings.EetCertificateInvalidChooseInSettings);
				return;
			}

			var settingsComplete = client.CheckIsEetSettingsComplete();

			if (!settingsComplete.Value)
			{
				await Mvx.IoCProvider.Resolve<EetResultDisplayService>().DisplayErrorMessage(ErrorType.EetCertificateRead, settingsComplete.Info);
				return;
			}

			int successCount = 0, errorCount = 0, totalCount;
			// The progress indicator and the suppression of the sync manager's and client's alert
			// dialogs last only while documents are sent one by one. The summary below is shown
			// after these scopes end.
			using (var handler = DoWithProgressIndicator(SharedStrings.SendAllDocumentsToEet))
			using (SyncManager.ExecuteWithAlertDialogSuppressed())
			using (client.ExecuteWithAlertDialogSuppressed())
			{
				var pendingEetDocumentInfos = await GetAllPendingEetDocuments();
				totalCount = pendingEetDocumentInfos.Count;
				var documentIndex = 0;
				foreach (var eetDocumentInfo in pendingEetDocumentInfos)
				{
					string message = string.Format(SharedStrings.SendAllDocumentsToEetProgressMessage, eetDocumentInfo.DocumentNumber, ++documentIndex, totalCount);
					handler.UpdateMessage(message);
					if (await SendEetDocumentInfoToEet(client, eetDocumentInfo))
					{
						++successCount;
					}
					else
					{
						++errorCount;
					}
				}
			}
			// With no pending documents, a dedicated message is shown. Otherwise the summary
			// reports total, successes and failures, for example 5, 3 and 2.
			if (totalCount == 0)
			{
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, SharedStrings.EetAllDocumentsAlreadySent);
			}
			else
			{
				var message = string.Format(SharedStrings.EetSendAllDocumentsToEetCompletedSummary, totalCount, successCount, errorCount);
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.SendAllDocumentsToEet, message);
			}
		}

		/// <summary>
		/// Loads the full document with its items by Guid through the service for its type. Any
		/// other document type counts as a failure without a send attempt.
		/// </summary>
		private async Task<bool> SendEetDocumentInfoToEet(MPohodaEetClient client, EetDocumentInfo eetDocumentInfo)
		{
			if (eetDocumentInfo.DocumentType == DocumentTypeForFilterEnum.ReceiptCashTransaction)
			{
				var receiptCashTransaction = await Mvx.IoCProvider.Resolve<ReceiptCashTransactionService>().GetDocumentWithItemsAsync(eetDocumentInfo.Guid);
				return await SendDocumentToEet(client, receiptCashTransaction);
			}
			else if (eetDocumentInfo.DocumentType == DocumentTypeForFilterEnum.SaleVoucher)
			{
				var saleVoucher = await Mvx.IoCProvider.Resolve<SaleVoucherService>().GetDocumentWithItemsAsync(eetDocumentInfo.Guid);
				return await SendDocumentToEet(client, saleVoucher);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// A document the client refuses to send counts as a failure. When the document's
		/// certificate differs from the current one, the user is asked about that document, and
		/// answering No skips it.
		/// </summary>
		private async Task<bool> SendDocumentToEet<TDocument>(MPohodaEetClient client, TDocument document) where TDocument : SyncableEntityBase, IEetDocument, new()
		{
			if (!MPohodaEetClient.CanSendToEet(document))
			{
				return false;
			}
			if (!client.IsDocumentCertificateMatchedWithCurrentCertificate(document))
			{
				if (!await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.EetConfirmSending, string.Format(SharedStrings.EetConfirmCertificateChanged, document.DocumentNumber)))
				{
					return false;
				}
			}

			var result = await client.SendToEet(document);

			// The document returned by the client replaces the local one, then is saved, marked
			// changed and sent to sync regardless of IsOk. IsOk alone decides the returned result.
			document = result.Document;
			await Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>().InsertOrUpdateEntityAsync(document);
			document.Changed();

			await this.SyncManager.SyncSendItem(document);

			return result.IsOk;
		}

	}

	public static class EetDocumentViewModelExtensions
	{
		/// <summary>
		/// Resolves the EET service for TDocument and binds it to the view model for the duration
		/// of the call. It then sends and prints the view model's data cast to TDocument and wraps
		/// the outcome as updated.
		/// </summary>
		public static async Task<DocumentPrintProcessingResult<TDocument>> ProcessEetAndPrintWhenEetDocumentCreated<TDocument>(this IEetDocumentViewModel viewModel) where TDocument : class, IEetDocument, new()
		{
			var service = Mvx.IoCProvider.Resolve<Services.ViewModelServices.Eet.IEetViewModelService<TDocument>>();
			using (service.DoWithViewModel(viewModel))
			{
				return DocumentPrintProcessingResult.UpdatedAndIsOk(await service.SendToEetAndPrint((TDocument)viewModel.Data));
			}
		}

		public static void HandleEetDocumentPropertyChange(this IEetDocumentViewModel viewModel, string propertyName)
		{
			// Only an EetStatus change re-raises CanEditPropertiesAffectingEetData, so bindings
			// re-evaluate the method below.
			if (propertyName == nameof(IEetDocumentViewModel.EetStatus))
			{
				viewModel.RaisePropertyChanged("CanEditPropertiesAffectingEetData");
			}
		}

		public static bool CanEditPropertiesAffectingEetData(this IEetDocumentViewModel viewModel)
		{
			// Editing is blocked once EET data has been computed for the document.
			return !MPohodaEetClient.IsEetDataComputed(viewModel.Data);
		}
	}
}
