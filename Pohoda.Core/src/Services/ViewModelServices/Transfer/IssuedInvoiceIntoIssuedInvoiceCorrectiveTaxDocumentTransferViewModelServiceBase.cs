/*
 * Turns an issued invoice into a corrective tax document, either a credit note or a debit note, by
 * overriding the hooks of a generic document-transfer service. When the invoice is linked to an
 * issue slip, the concept-creation step first checks whether any of the issue-slip items' stock
 * templates exist locally or on the API, and only then asks the user whether to insert them as
 * template items or as text items, or to cancel. The choice travels as a flag into the API call
 * that builds the concept. Lookup methods resolve the documents linked in either direction and
 * open them in their views.
 */
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.Api.SyncableEntities.Dto;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Repository.Repositories;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.ViewModelServices.Transfer
{
	/// <summary>
	/// Generic base shared by the credit-note and debit-note variants; the type parameters fix the
	/// target document, its item and liquidation types, and the view model that displays the
	/// target.
	/// </summary>
	public abstract class IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelServiceBase<TTargetDocument,
		TTargetDocumentItem,
		TTargetDocumentLiquidation,
		TDocumentViewModel>
		: DocumentTransferViewModelServiceBase<
			IssuedInvoice, IssuedInvoiceItem,
			TTargetDocument, TTargetDocumentItem>
		where TTargetDocument : Document<TTargetDocumentItem>,
		IIssuedInvoiceCorrectiveTaxDocument,
		new()
		where TTargetDocumentItem : IssuedInvoiceCorrectiveTaxDocumentItem,
		new()
		where TTargetDocumentLiquidation : IssuedInvoiceLiquidationBase,
		new()
		where TDocumentViewModel : class, IMvxViewModel<NavigationParentItemDetail>
	{
		/// <summary>
		/// These strings are the corrective-tax-document wording used in place of the base class's
		/// titles and messages.
		/// </summary>
		protected override string DocumentTitle => SharedStrings.InvoiceCorrectiveTaxDocumentTitle;
		protected override string DocumentTransferTitle => SharedStrings.TransferInvoiceCorrectiveTaxDocument;
		protected override string ForDocumentTransferYouNeedInternetConnection => SharedStrings.ForInvoiceCorrectiveTaxDocumentYouNeedInternetConnection;
		protected override string DocumentProcessingIsInProgress => SharedStrings.InvoiceCorrectiveTaxDocumentProcessingIsInProgress;
		protected override string TransferToDocument => SharedStrings.TransferToInvoiceCorrectiveTaxDocument;

		/// <summary>
		/// Passes the target document's own current exchange rate and quantity back through its
		/// setter.
		/// </summary>
		protected override void SetExchangeRateAndExchangeRateQuantity(TTargetDocument targetDocument) =>
			targetDocument.SetExchangeRateAndExchangeRateQuantity(targetDocument.ExchangeRate, targetDocument.ExchangeRateQuantity);

		/// <summary>
		/// Reads the relation records stored against the target document, keeps only those with a
		/// source ID, and loads those invoices.
		/// </summary>
		protected override async Task<List<IssuedInvoice>> GetSourceDocumentsByTargetDocumentAsync(Guid targetDocumentId)
		{
			var issuedInvoiceService = Mvx.IoCProvider.Resolve<IssuedInvoiceService>();
			List<DocumentIntoDocumentRelationInfo>? documentIntoDocumentRelationInfos =
				await issuedInvoiceService.LoadDocumentIntoDocumentRelationInfosByTargetDocumentAsync<TTargetDocument, TTargetDocumentItem>(
					targetDocumentId);
			List<Guid>? sourceDocumentIdList = documentIntoDocumentRelationInfos?
				.Where(x => x.SourceDocumentId != null)
				.Select(x => x.SourceDocumentId!.Value)
				.ToList();
			// A null relation list becomes an empty ID list, so the entity lookup is still called
			// with a non-null argument.
			sourceDocumentIdList ??= new List<Guid>();
			List<IssuedInvoice>? sourceDocumentList = await issuedInvoiceService.GetEntityListAsync(sourceDocumentIdList);
			return sourceDocumentList;
		}

		protected override async Task ShowTargetDocument(Guid targetDocumentId)
		{
			// Uses the same navigation path as any other target opening, so the exchange-rate flag
			// set there also applies here.
			await NavigateToTargetDocument(new NavigationParentItemDetail { Guid = targetDocumentId });
		}

		protected override ItemDetailChoiceEnum GetTargetDocumentItemDetailChoiceEnum() => ItemDetailChoiceEnum.ShowIssuedInvoiceCorrectiveTaxDocument;

		protected override async Task ShowSourceDocument(Guid sourceDocumentId)
		{
			// Source invoices open without the fixed-exchange-rate flag that target documents get.
			var navigationParentItemDetail = new NavigationParentItemDetail { Guid = sourceDocumentId };
			await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<IssuedInvoiceViewModel, NavigationParentItemDetail>(
				navigationParentItemDetail);
		}
		protected override ItemDetailChoiceEnum GetSourceDocumentItemDetailChoiceEnum() => ItemDetailChoiceEnum.ShowIssuedInvoice;

		protected override async Task NavigateToTargetDocument(NavigationParentItemDetail navigationParentItemDetail)
		{
			// Set on the passed object before navigating, so the caller's instance is changed too.
			navigationParentItemDetail.IsExchangeRateFixed = true;
			await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TDocumentViewModel, NavigationParentItemDetail>(
				navigationParentItemDetail);
		}

		/// <summary>
		/// Answers true at once; no confirmation dialog is shown for this transfer.
		/// </summary>
		protected override Task<bool> ConfirmTransferDocumentDialog()
		{
			return Task.FromResult(true);
		}

		protected override async Task<CommonOperationResult<ApiResponse<TTargetDocument>>?> CreateDocumentConceptFromDocument(
			IssuedInvoice sourceDocument, CancellationToken cancellationToken)
		{
			// Defaults to inserting issue-slip items as template items; the dialog lambdas below
			// capture this local and may overwrite it.
			var enterIssueSlipItemsAsTextItems = false;

			// pokud nemá výdejku, tak přeuskakujeme dotazování a rovnou provedeme transfer
			if (sourceDocument.HasRelationToIssueSlip)
			{
				// projdeme tedy položky faktur a vytvoříme dotaz
				var itemTemplateIdStringList = sourceDocument.Items
					.Where(x => x.ItemTemplateGuid != null && x.Transferred == TransferTypeEnum.ItemFromIssueSlip)
					.Select(x => x.ItemTemplateGuid!.Value).ToList();

				// jestliže nějaká položka existuje
				if (itemTemplateIdStringList.Any())
				{
					// The dialog is offered only when at least one referenced template exists,
					// locally or online; otherwise the transfer runs silently with the default.
					var showDialog = false;

					// zjistíme, které šablony existují v lokální db
					List<Guid>? existingEntityIds = Mvx.IoCProvider.Resolve<ItemTemplateRepository>()
						.GetExistingEntityIds(itemTemplateIdStringList);

					// jestliže existuje nějaká skladová karta, tak zobrazíme otázku
					if (existingEntityIds!.Count > 0)
					{
						showDialog = true;
					}
					// jestliže neexistuje ani jedna skladová karta, zkusíme pro jistotu zjistit data z api
					else
					{
						// smažeme z seznamu ty skladové karty, které máme uložené lokálně
						List<Guid>? nonExistingIds = itemTemplateIdStringList.Where(x => !existingEntityIds.Contains(x)).ToList();

						// jestliže nějaká neexistovala lokálně, tak zjistíme jestli nějaká existuje online
						if (nonExistingIds.Count > 0)
						{
							// This branch runs only when no template was found locally, so every
							// ID is sent; for example, with three template IDs and none stored,
							// all three are requested from the API.
							ApiResponse<GetEntityListByGuidsResponseDto<DataModels.ItemTemplate>>? synchronizationResult =
								await SyncManager.Instance.SynchronizeEntitiesFromApiAsync<DataModels.ItemTemplate>(nonExistingIds);
							// A failed sync, or a successful one that returns no entities, leaves
							// the dialog hidden; one returned template is enough to show it.
							if (synchronizationResult.IsSuccess && synchronizationResult.Data!.EntityList.Count > 0)
							{
								// Reached only when the API returned at least one of the requested
								// templates.
								showDialog = true;
							}
						}
					}

					// jestliže máme nějakou skladovou kartu, tak se uživatele zeptáme jestli chce vložit jako textovou položku nebo jako skladovou kartu
					if (showDialog)
					{
						// Each choice's action sets the flag through the closure; the cancel
						// action leaves it unchanged.
						DialogChoice dialogResult = await Mvx.IoCProvider.Resolve<IUserInteractionService>().ShowThreeChoiceDialogAsync(
							SharedStrings.TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentTitle,
							SharedStrings.TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocumentQuestion,
							new DialogChoice
							{
								ButtonText = SharedStrings.TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsItemTemplate,
								ButtonAction = () => enterIssueSlipItemsAsTextItems = false
							},
							new DialogChoice
							{
								ButtonText = SharedStrings.TransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument_ChoiceInsertAsTextItem,
								ButtonAction = () => enterIssueSlipItemsAsTextItems = true
							},
							new DialogChoice
							{
								ButtonText = SharedStrings.DialogCancelTransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument,
								ButtonAction = () => { }
							});
						// Cancellation is recognised by comparing the chosen button's text; a null
						// dialog result does not count as cancel, so the transfer continues with
						// the current flag.
						if (dialogResult?.ButtonText == SharedStrings.DialogCancelTransferIssuedInvoiceToIssuedInvoiceCorrectiveTaxDocument)
						{
							// Null here means the user cancelled and no concept was requested,
							// which differs from an error result.
							return null;
						}
					}
				}
			}

			// The invoice's modified date is sent along with its ID and the text-item flag.
			ApiResponse<TTargetDocument>
				result = await Mvx.IoCProvider.Resolve<IIssuedInvoiceCorrectiveTaxDocumentApiClient<TTargetDocument>>()
					.CreateIssuedInvoiceCorrectiveTaxDocumentConceptFromIssuedInvoice(
						sourceDocument.Guid, enterIssueSlipItemsAsTextItems, sourceDocument.ModifiedDate, cancellationToken
					);

			// Both outcomes carry the raw API response; on failure its error message is also
			// passed as the operation's error.
			return result.IsSuccess ?
				CommonOperationResult.OkWithValue(result)
				: CommonOperationResult.ErrorWithValue(result.ErrorMessage, result);
		}
	}

	/// <summary>
	/// Credit-note variant; it adds only the lookup from an invoice to the credit notes created
	/// from it.
	/// </summary>
	public class IssuedInvoiceIntoIssuedInvoiceCreditNoteTransferViewModelService : IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelServiceBase<
		IssuedInvoiceCreditNote,
		IssuedInvoiceCorrectiveTaxDocumentItem,
		IssuedInvoiceCreditNoteLiquidation,
		ViewModels.Documents.IssuedInvoiceCreditNote.IssuedInvoiceCreditNoteViewModel>
	{
		/// <summary>
		/// Mirrors the source lookup in the base class, but in the other direction: relation
		/// records are loaded by source invoice and their target IDs resolved as credit notes.
		/// </summary>
		protected override async Task<List<IssuedInvoiceCreditNote>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
		{
			var issuedInvoiceCorrectiveTaxDocumentService = Mvx.IoCProvider.Resolve<IssuedInvoiceCreditNoteService>();
			List<DocumentIntoDocumentRelationInfo>? documentIntoDocumentRelationInfos =
				await issuedInvoiceCorrectiveTaxDocumentService.LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice,
					IssuedInvoiceItem>(sourceDocumentId);
			List<Guid>? targetDocumentIdList = documentIntoDocumentRelationInfos?
				.Where(x => x.TargetDocumentId != null)
				.Select(x => x.TargetDocumentId!.Value)
				.ToList();
			// Same null-to-empty fallback as for source IDs, so the entity service always gets a
			// list.
			targetDocumentIdList ??= new List<Guid>();
			List<IssuedInvoiceCreditNote>? targetDocumentList = await issuedInvoiceCorrectiveTaxDocumentService.GetEntityListAsync(targetDocumentIdList);
			return targetDocumentList;
		}
	}

	/// <summary>
	/// Debit-note variant, identical to the credit-note one apart from the note type, service and
	/// view model.
	/// </summary>
	public class IssuedInvoiceIntoIssuedInvoiceDebitNoteTransferViewModelService : IssuedInvoiceIntoIssuedInvoiceCorrectiveTaxDocumentTransferViewModelServiceBase<
		IssuedInvoiceDebitNote,
		IssuedInvoiceCorrectiveTaxDocumentItem,
		IssuedInvoiceDebitNoteLiquidation,
		ViewModels.Documents.IssuedInvoiceDebitNote.IssuedInvoiceDebitNoteViewModel>
	{
		/// <summary>
		/// Loads relation records by source invoice, keeps the non-null target IDs and resolves
		/// them through the debit-note service.
		/// </summary>
		protected override async Task<List<IssuedInvoiceDebitNote>> GetTargetDocumentsBySourceDocumentAsync(Guid sourceDocumentId)
		{
			var issuedInvoiceCorrectiveTaxDocumentService = Mvx.IoCProvider.Resolve<IssuedInvoiceDebitNoteService>();
			List<DocumentIntoDocumentRelationInfo>? documentIntoDocumentRelationInfos =
				await issuedInvoiceCorrectiveTaxDocumentService.LoadDocumentIntoDocumentRelationInfosBySourceDocumentAsync<IssuedInvoice,
					IssuedInvoiceItem>(sourceDocumentId);
			List<Guid>? targetDocumentIdList = documentIntoDocumentRelationInfos?
				.Where(x => x.TargetDocumentId != null)
				.Select(x => x.TargetDocumentId!.Value)
				.ToList();
			// A missing relation list yields an empty ID list rather than null.
			targetDocumentIdList ??= new List<Guid>();
			List<IssuedInvoiceDebitNote>? targetDocumentList = await issuedInvoiceCorrectiveTaxDocumentService.GetEntityListAsync(targetDocumentIdList);
			return targetDocumentList;
		}
	}
}
