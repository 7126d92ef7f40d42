/*
 * Drives the detail screen of an issued invoice: it builds the child tab view models, offers
 * transfers from received orders, issue slips and advance invoice deductions, and runs the
 * save-and-toggle-edit action. Transfers put the invoice and the ids it already links into
 * NavigationStaticCache, then navigate to a picker with the partner and currency. Saving first
 * validates, then takes one of three paths: a new deduction (checked against the server and sent
 * straight through SyncManager), a new concept (online or local numbering), or an update. A
 * snapshot of items taken on load and before each edit-mode toggle lets the save detect added or
 * removed deduction items. Messenger subscriptions for corrective documents keep the
 * foreign-currency lock in step with the stored relation.
 */
using MvvmCross;
using MvvmCross.Commands;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.SyncableEntities;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Logging;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.DocumentPickers;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.ViewModels.Documents.IssuedInvoice
{
  using IssuedInvoiceDebitNote = Pohoda.Core.DataModels.Documents.IssuedInvoiceDebitNote;
  using IssuedInvoiceCreditNote = Pohoda.Core.DataModels.Documents.IssuedInvoiceCreditNote;
  using IssuedInvoiceCorrectiveTaxDocument = Pohoda.Core.DataModels.Documents.IssuedInvoiceCorrectiveTaxDocument;
  using AdvanceInvoiceDeductionPickerViewModel = Pohoda.Core.ViewModels.Documents.AdvanceInvoice.AdvanceInvoiceDeductionPickerViewModel;
  public class IssuedInvoiceViewModel : IssuedInvoiceViewModelBase<Pohoda.Core.DataModels.Documents.IssuedInvoice, Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem, IssuedInvoiceLiquidationViewModel, IssuedInvoiceViewModel, IssuedInvoiceNumericalSerie, IssuedInvoiceFactory, IssuedInvoiceItemViewModel, Pohoda.Core.DataModels.Liquidations.IssuedInvoiceLiquidation>
  {
    /// <summary>
    /// Tokens are kept in fields because the MvvmCross messenger holds weak subscriptions by
    /// default, so a dropped token would end the subscription; a non-null token also marks that the
    /// subscription already exists.
    /// </summary>
    private MvxSubscriptionToken onIssuedInvoiceCorrectiveTaxDocumentChangeSubscriptionToken;
    private MvxSubscriptionToken onIssuedInvoiceCreditNoteChangeSubscriptionToken;
    private MvxSubscriptionToken onIssuedInvoiceDebitNoteChangeSubscriptionToken;

    /// <summary>
    /// Item snapshot taken after loading and before every edit-mode toggle, compared by
    /// ItemsWithDeductionHaveChanged during save; null until the first load or toggle.
    /// </summary>
    private List<IssuedInvoiceItem> originalItems;

    public override bool IsDocumentTransferCommandVisible => true;

    public MvxAsyncCommand AddReceivedOrderCommand => new MvxAsyncCommand(AddReceivedOrder);
    public MvxAsyncCommand AddIssueSlipCommand => new MvxAsyncCommand(AddIssueSlip);
    public MvxAsyncCommand AddDeductionCommand => new MvxAsyncCommand(AddDeduction);

    /// <summary>
    /// Both deduction hooks hand the base class the amounts stored on the invoice itself, in local
    /// and foreign currency.
    /// </summary>
    protected override decimal GetAdvanceInvoiceDeduction() => Data.AdvanceInvoiceDeduction;

    protected override decimal GetAdvanceInvoiceDeductionInForeignCurrency() => Data.AdvanceInvoiceDeductionInForeignCurrency;

    private IssuedInvoiceService IssuedInvoiceService => Mvx.IoCProvider.Resolve<IssuedInvoiceService>();

    /// <summary>
    /// Cached answer from IssuedInvoiceService, set on load and refreshed when a corrective
    /// document for this invoice changes.
    /// </summary>
    private bool hasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument;
    public bool HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument
    {
      get => hasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument;
      set
      {
        // Skipping an unchanged value avoids a redundant notification for
        // IsForeignCurrencyEditable.
        if(hasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument == value)
        {
          return;
        }

        hasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument = value;
        // Only the dependent property is notified, because the flag is exposed to the view only
        // through IsForeignCurrencyEditable.
        RaisePropertyChanged(nameof(IsForeignCurrencyEditable));
      }
    }

    /// <summary>
    /// The currency is locked when no document is loaded or once a corrective document refers to
    /// this invoice, on top of whatever the base class requires.
    /// </summary>
    public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && Data != null && !HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument;

    /// <summary>
    /// Sets up one child view model per tab.
    /// </summary>
    protected override void LoadChildrenViewModels()
    {
      HeaderViewModel = new IssuedInvoiceHeaderChildViewModel();
      PaymentViewModel = new IssuedInvoicePaymentChildViewModel();
      DetailViewModel = new IssuedInvoiceDetailChildViewModel();
      ItemsViewModel = new IssuedInvoiceItemListChildViewModel();
      NoteViewModel = new IssuedInvoiceNoteChildViewModel();
      LiquidationsChildViewModel = new IssuedInvoiceLiquidationListChildViewModel();
      VatViewModel = new IssuedInvoiceVatChildViewModel();
    }

    /// <summary>
    /// The order and the issue slip choices are always offered; the deduction choice is added only
    /// when IssuedInvoiceViewModelService allows a deduction for the current data.
    /// </summary>
    protected override async Task ShowDocumentTransferChoiceDialog()
    {
      List<ChoiceDialogItem<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>> viewItems = new List<ChoiceDialogItem<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>>
      {
        ChoiceDialogItem.Create<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.AddFromOrder, Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowReceivedOrder, async () => await AddReceivedOrder()),
        ChoiceDialogItem.Create<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.AddFromIssueSlip, Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowIssueSlip, async () => await AddIssueSlip())
      };

      // Each choice carries its own action, so ShowDialogAndExecuteAction runs the chosen transfer
      // directly.
      if (Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().CanAddDeduction(Data))
      {
        viewItems.Add(ChoiceDialogItem.Create<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum>(SharedStrings.DocAddOdpocet, Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum.ShowAdvanceInvoice, async () => await AddDeduction()));
      }

      ChoiceDialogArgs<Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums.ItemDetailChoiceEnum> choiceDialogArguments = ChoiceDialogArgs.CreateWithTitle(SharedStrings.TransferDocument, viewItems);
      await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceDialogArguments);
    }

    /// <summary>
    /// Opens the received order picker for this invoice; nothing happens without loaded data, and
    /// without a connection only a message is shown.
    /// </summary>
    private async Task AddReceivedOrder()
    {
      if (Data == null)
      {
        return;
      }

      if (!CrossConnectivity.Current.IsConnected)
      {
        await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
        return;
      }

      // The picker receives the invoice and the distinct received order item ids already linked
      // from its items; for items linked to A, A and none, the set is just A.
      NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<Pohoda.Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>
      {
        TargetDocument = Data,
        LinkedDocumentItemIds = Data.Items.Where(x => x.ReceivedOrderItemGuid.HasValue).Select(x => x.ReceivedOrderItemGuid.Value).Distinct()
      };
      // Partner and currency are passed so the picker is given the invoice's context.
      this.NavigateTo<ReceivedOrderIntoInvoicePickerViewModel>(new NavigationParentItemDetail
      {
        BusinessPartnerGuid = Data.BusinessPartnerGuid,
        CurrencyGuid = Data.CurrencyGuid
      });
    }

    /// <summary>
    /// Same flow as AddReceivedOrder, but collects issue slip item ids and opens the issue slip
    /// picker.
    /// </summary>
    private async Task AddIssueSlip()
    {
      if (Data == null)
      {
        return;
      }

      if (!CrossConnectivity.Current.IsConnected)
      {
        await UserInteractionService.ShowMessageAsync(SharedStrings.ForIssueSlipsTransferYouNeedInternetConnection);
        return;
      }

      NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<Pohoda.Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>
      {
        TargetDocument = Data,
        LinkedDocumentItemIds = Data.Items.Where(x => x.IssueSlipItemGuid.HasValue).Select(x => x.IssueSlipItemGuid.Value).Distinct()
      };
      this.NavigateTo<IssueSlipIntoInvoicePickerViewModel>(new NavigationParentItemDetail
      {
        BusinessPartnerGuid = Data.BusinessPartnerGuid,
        CurrencyGuid = Data.CurrencyGuid
      });
    }

    /// <summary>
    /// After a transferred document comes back from cache, selling prices are initialised before
    /// the recapitulation is recalculated, so totals use those prices, and only then are missing
    /// registration numbers reported.
    /// </summary>
    protected override async Task AfterConceptInitializedFromCache()
    {
      await base.AfterConceptInitializedFromCache();

      if (InitParameters.IsOpenedAfterTransfer)
      {
        await ItemsViewModel.InitSellingPriceAsync();
        RecalculateDocumentRecapitulation();
        await HandleEmptyRegistrationNumberRelationAfterTransfer();
      }
    }

    /// <summary>
    /// Lists transferred items whose template needs a registration number but has none, one entry
    /// per item template even if several items share it.
    /// </summary>
    private async Task HandleEmptyRegistrationNumberRelationAfterTransfer()
    {
      List<IssuedInvoiceItem> itemsWithEmptyRegistrationNumbers = Data.Items.Where(x => x.ItemTemplateRegistrationNumberType.HasRegistrationNumber() && x.RegistrationNumberGuid.IsNullOrEmpty()).Distinct(x => x.ItemTemplateGuid).ToList();
      if (itemsWithEmptyRegistrationNumbers.Count > 0)
      {
        // Switches to the tab at index 2 before the warning is shown.
        ActivateTab(2);

        // Each item text goes on its own line after a leading line break, joined with commas, and
        // is inserted into the localised warning.
        string warningMessage = string.Format(SharedStrings.DocumentItemsWithRegistrationNumbersWereTransferred, Environment.NewLine + itemsWithEmptyRegistrationNumbers.Select(x => x.Text).JoinStringsWith("," + Environment.NewLine));
        await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Warning, warningMessage);
      }
    }

    /// <summary>
    /// Delegates to IssuedInvoiceService, which receives the invoice and the transferred template
    /// info.
    /// </summary>
    protected override void UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(Pohoda.Core.DataModels.Documents.IssuedInvoice issuedInvoice, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
    {
      IssuedInvoiceService.UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(issuedInvoice, transferredItemTemplateInfos);
    }

    /// <summary>
    /// Logs the transfer command, then opens the advance invoice deduction picker after checks for
    /// a connection and validation.
    /// </summary>
    protected async Task AddDeduction()
    {
      string pageName = $"AdvanceInvoice/TransferredTo:IssuedInvoiceDetail";
      LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("TransferCommandUsed").WithEventProperty("CommandType", pageName));

      if (!CrossConnectivity.Current.IsConnected)
      {
        await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
        return;
      }

      #region checkForErrors
      // Validation is tolerant: errors on Items, BankAccountGuid and CashRegisterGuid alone do not
      // block the deduction transfer.
      List<ValidationResult> validationErrors = new List<ValidationResult>();
      ValidationContext validationContext = new ValidationContext(Data);
      if (!Validator.TryValidateObject(Data, validationContext, validationErrors, true))
      {
        int importantValidateErrors = 0;

        // Each error is counted at most once thanks to the else-if chain, even when it names more
        // than one of the tolerated members.
        foreach (var error in validationErrors)
        {
          if (error.MemberNames.Any(y => y.Equals(nameof(Pohoda.Core.DataModels.Documents.IssuedInvoice.Items))))
          {
            importantValidateErrors++;
          }
          else if (error.MemberNames.Any(y => y.Equals(nameof(Pohoda.Core.DataModels.Documents.IssuedInvoice.BankAccountGuid))))
          {
            importantValidateErrors++;
          }
          else if (error.MemberNames.Any(y => y.Equals(nameof(Pohoda.Core.DataModels.Documents.IssuedInvoice.CashRegisterGuid))))
          {
            importantValidateErrors++;
          }
        }

        // Any error outside the tolerated members stops the transfer; with three errors, two on
        // Items and one elsewhere, the count is 2 against 3, so the errors are shown and the
        // method returns.
        if (importantValidateErrors != validationErrors.Count)
        {
          Errors.Clear();
          AttachErrors(validationErrors);
          NotifyErrorEvent();
          return;
        }
      }
      #endregion

      // The picker gets the invoice and the distinct advance invoices already deducted on its
      // items.
      NavigationStaticCache.CachedObject = new InvoiceWithAdvanceInvoiceGuids
      {
        IssuedInvoice = Data,
        AdvanceInvoiceGuids = Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).Select(x => x.AdvanceInvoiceGuid.Value).Distinct()
      };
      this.NavigateTo<AdvanceInvoiceDeductionPickerViewModel>(new NavigationParentItemDetail
      {
        BusinessPartnerGuid = Data.BusinessPartnerGuid,
        CurrencyGuid = Data.CurrencyGuid
      });
    }

    /// <summary>
    /// Checks every advance invoice deducted on this invoice against the server and returns the
    /// advance invoice ids whose deduction items must be dropped; returns null when offline, after
    /// showing a message.
    /// </summary>
    protected async Task<List<Guid>> CheckDeductionOnServer(Guid invoiceGuid)
    {
      if (!CrossConnectivity.Current.IsConnected)
      {
        await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
        return null;
      }

      var guidsToRemove = new List<Guid>();
      var usedGuids = new List<Guid>();

      // usedGuids makes each advance invoice fetched once even when several items point to it.
      foreach (var item in Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue))
      {
        if (usedGuids.Contains(item.AdvanceInvoiceGuid.Value))
        {
          continue;
        }

        // A failed fetch marks the advance invoice for removal and also records it as used.
        var serverResponse = await Mvx.IoCProvider.Resolve<ISyncableEntityApiClient<Pohoda.Core.DataModels.Documents.AdvanceInvoice>>().GetEntity(item.AdvanceInvoiceGuid.Value, CancellationToken.None);
        if (serverResponse.IsSuccess)
        {
          // The server copy is stamped with the current sync time.
          serverResponse.Data.SetSyncDate(DateTimeOffset.UtcNow);

          bool isAdvanceInvoiceChanged = false;
          //server doesn't have relation to invoice
          if (!serverResponse.Data.HasRelationToInvoice)
          {
            isAdvanceInvoiceChanged = true;
            serverResponse.Data.Zaplacena = true;
            serverResponse.Data.SyncStatus = ItemSyncStatus.OK;

            // The local liquidation is read before the server call so it can be replaced by the
            // server one.
            AdvanceInvoiceLiquidation localLiquidation = await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().GetLiquidationByInvoiceGuidAsync(serverResponse.Data.Guid);
            //we need to get server liquidation
            var responseFromApi = await Mvx.IoCProvider.Resolve<Pohoda.Core.Api.SyncableEntities.Documents.Liquidations.IDocumentLiquidationApiClient<AdvanceInvoiceLiquidation>>().GetDocumentLiquidationListByDocumentGuid(serverResponse.Data.Guid, CancellationToken.None);
            if (responseFromApi.IsSuccess)
            {
              // No liquidation on the server means the deduction cannot stand: the id is marked
              // for removal and the paid flag is reset before storing.
              if (responseFromApi.Data.Count == 0)
              {
                guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
                serverResponse.Data.Zaplacena = false;
              }
              else
              {
                // Only the first server liquidation is used; the local one is deleted first so
                // just the server record remains locally.
                AdvanceInvoiceLiquidation serverLiquidation = responseFromApi.Data.FirstOrDefault();
                serverLiquidation.SyncStatus = ItemSyncStatus.OK;

                if (localLiquidation != null)
                {
                  await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().DeleteEntityAsync(localLiquidation);
                }
                await Mvx.IoCProvider.Resolve<AdvanceInvoiceLiquidationService>().InsertOrUpdateEntityAsync(serverLiquidation);
              }
            }
            else
            {
              // A failed liquidation request also marks the advance invoice for removal.
              guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
            }
          }

          // Only advance invoices without an invoice relation on the server are written locally
          // and announced; for the others the id is kept and nothing is stored.
          if (isAdvanceInvoiceChanged)
          {
            await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityDownloadedFromApiAsync(serverResponse.Data);
            // Publishing only when someone subscribes avoids building an unused message.
            if (Messenger.HasSubscriptionsFor<ItemChangedMessage<Pohoda.Core.DataModels.Documents.AdvanceInvoice>>())
            {
              Messenger.Publish(new ItemChangedMessage<Pohoda.Core.DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.CHANGE, serverResponse.Data));
            }
          }

          usedGuids.Add(item.AdvanceInvoiceGuid.Value);
        }
        else
        {
          guidsToRemove.Add(item.AdvanceInvoiceGuid.Value);
          usedGuids.Add(item.AdvanceInvoiceGuid.Value);
        }
      }

      return guidsToRemove;
    }

    /// <summary>
    /// The floating action button saves when in edit mode and then toggles edit mode; any failed
    /// check or save returns early and leaves the mode unchanged.
    /// </summary>
    public override async Task MainFabActionAsync()
    {
      // Saving is refused while a sync runs, to avoid overlapping with SyncManager's own work.
      if (SyncManager.IsBusy)
      {
        await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
        return;
      }

      if (IsInEditMode)
      {
        Errors.Clear();
        var validationResults = new List<ValidationResult>();
        var isValidated = await ValidateEntity(validationResults);
        // Each gate must pass in turn: entity validation, the item template warning, then the
        // registration number content check.
        if (isValidated)
        {
          if (await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(Data, DocumentActionEnum.Edit))
          {
            var validateResult = await ValidateIfAllItemsWithRegistrationNumberHaveContentFilled();
            if (validateResult.IsOk)
            {
              // Unchanged saved documents skip straight to the edit-mode toggle.
              if (WasChanged || IsConcept)
              {
                using (var progressIndicator = DoWithProgressIndicator(SharedStrings.DocumentSaveOnline))
                {
                  // Any earlier save still running is cancelled and this save gets a fresh token,
                  // so a late continuation of the old one can see its cancellation.
                  NotifyHideKeyboard();

                  //cancel actions after navigation
                  MainFabCommandTokenSource?.Cancel();
                  //now, lets create new tokenSource for next action
                  MainFabCommandTokenSource = new CancellationTokenSource();

                  CancellationToken token = MainFabCommandTokenSource.Token;

                  try
                  {
                    // The stored state is read before amounts are fixed; it is the baseline for
                    // SaveUpdatedDocument and for syncing related entities.
                    Pohoda.Core.DataModels.Documents.IssuedInvoice savedDocumentState = (await DocumentService.GetDocumentWithItemsAsync(Data.Guid, token));

                    IDocumentCalculationService<Pohoda.Core.DataModels.Documents.IssuedInvoice, Pohoda.Core.DataModels.DocumentItems.IssuedInvoiceItem> documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<Pohoda.Core.DataModels.Documents.IssuedInvoice, IssuedInvoiceItem>(Data);
                    documentCalculationService.CheckAndFixDocumentAmounts(Data, "Update entity");
                    SetNullValueToRegistrationNumberIdIfEmpty();

                    // A deduction item not yet stored still has an empty Guid, which is how new
                    // deductions are told apart from existing ones.
                    var itemsWithDeduction = Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue && x.Guid == Guid.Empty).ToList();
                    bool hasNewDeduction = itemsWithDeduction.Count > 0;
                    // Adding or removing deduction items since the snapshot forces an online save.
                    if (ItemsWithDeductionHaveChanged(Data.Items.Where(x => x.AdvanceInvoiceGuid.HasValue).ToList()))
                    {
                      ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingInvoiceWithReceivedOrderWithChangedItems);
                    }
                    // Flags are refreshed from the data before the save path runs.
                    IsCloneAble = Data.IsCloneable;
                    IsDeletable = Data.IsDeletable;

                    IDocumentFactory<Pohoda.Core.DataModels.Documents.IssuedInvoice> factory = Mvx.IoCProvider.Resolve<IDocumentFactory<Pohoda.Core.DataModels.Documents.IssuedInvoice>>();
                    // New deductions bypass the factory and are sent straight to the server,
                    // because the advance invoices must be verified and updated there first.
                    if (hasNewDeduction)
                    {
                      // This indicator lives until the end of the deduction branch.
                      using var progressIndicatorDeduction = DoWithProgressIndicator(SharedStrings.DocumentAddDeductionLoading);

                      var guidsToRemove = await CheckDeductionOnServer(Data.Guid);
                      // Null means no connection; a non-empty list means deduction items were
                      // removed from the invoice, the user is told, and the save stops so the
                      // changed items can be reviewed and saved again.
                      if (guidsToRemove == null)
                      {
                        await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
                        return;
                      }
                      else if (guidsToRemove.Count > 0)
                      {
                        Data.Items.RemoveAll(x => x.AdvanceInvoiceGuid.HasValue && guidsToRemove.Contains(x.AdvanceInvoiceGuid.Value));
                        await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionRemoved);
                        return;
                      }

                      // Ids of advance invoices with new deductions, read before Data is replaced
                      // by the server copy below.
                      Data.CreatedDate = DateTimeOffset.UtcNow;
                      var advanceInvoiceGuids = itemsWithDeduction.Select(x => x.AdvanceInvoiceGuid.Value);

                      // The server response becomes the document; the paid flag carries over from
                      // the local copy and is also set when the total with VAT is zero.
                      var serverResponse = await SyncManager.SyncSendItem(Data);
                      if (!serverResponse.IsSuccess)
                      {
                        await UserInteractionService.ShowMessageAsync(serverResponse.ErrorMessage);
                        return;
                      }
                      else
                      {
                        serverResponse.Data.SyncStatus = ItemSyncStatus.OK;
                        documentCalculationService.RecalculateDocumentRecapitulation(serverResponse.Data);
                        serverResponse.Data.Zaplacena = Data.Zaplacena || serverResponse.Data.TotalPriceWithVAT == decimal.Zero;

                        // A different number from the server means another numerical series was
                        // used.
                        if (!Data.DocumentNumber.Equals(serverResponse.Data.DocumentNumber))
                        {
                          //this means that new NumericalSerie was found - so inform about it
                          await UserInteractionService.ShowMessageAsync(SharedStrings.DocumentNumericalSerieChanged);
                        }
                        Data = serverResponse.Data;

                        // The local series is increased only for an offline series that differs
                        // from the remembered default, and the new series and number become the
                        // default.
                        if (defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
                        {
                          if (!ActualNumericalSerie.IsOnline)
                          {
                            await factory.IncreaseNumericalSerie<IssuedInvoiceNumericalSerie>(Data.DocumentType, Data.Date, Data.CashRegisterGuid, token);
                          }

                          defaultNumericalSerie = ActualNumericalSerie;
                          defaultDocumentNumber = Data.DocumentNumber;
                        }

                        // Each newly deducted advance invoice is stored with its whole total with
                        // VAT as deducted and announced; ids not found locally are skipped.
                        foreach (var advanceInvoiceGuid in advanceInvoiceGuids.Distinct())
                        {
                          Pohoda.Core.DataModels.Documents.AdvanceInvoice advanceInvoice = await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().GetDocumentWithItemsAsync(advanceInvoiceGuid, token);

                          if (advanceInvoice == null)
                          {
                            continue;
                          }

                          advanceInvoice.DeductedAmount = advanceInvoice.TotalPriceWithVAT;
                          await Mvx.IoCProvider.Resolve<AdvanceInvoiceService>().InsertOrUpdateEntityAsync(advanceInvoice, token);
                          if (Messenger.HasSubscriptionsFor<ItemChangedMessage<Pohoda.Core.DataModels.Documents.AdvanceInvoice>>())
                          {
                            Messenger.Publish(new ItemChangedMessage<Pohoda.Core.DataModels.Documents.AdvanceInvoice>(this, ItemActionEnum.CHANGE, advanceInvoice));
                          }
                        }

                        // Cancellation is checked only after storing, so a cancelled save still
                        // leaves the stored document in place but skips the change message and the
                        // rest of the save.
                        await DocumentService.InsertOrUpdateDocumentAsync(Data, token);

                        if (token.IsCancellationRequested)
                        {
                          throw new OperationCanceledException();
                        }

                        if (Messenger.HasSubscriptionsFor<ItemChangedMessage<Pohoda.Core.DataModels.Documents.IssuedInvoice>>())
                        {
                          Messenger.Publish(new ItemChangedMessage<Pohoda.Core.DataModels.Documents.IssuedInvoice>(this, ItemActionEnum.CHANGE, Data));
                        }
                      }
                    }
                    else if (await IsConceptAsync(token))
                    {
                      Data.CreatedDate = DateTimeOffset.UtcNow;

                      //if this is online document, send it to server
                      if (ActualNumericalSerie.IsOnline)
                      {
                        CommonOperationResult<ApiResponse<Pohoda.Core.DataModels.Documents.IssuedInvoice>> serverSaveResult = await SaveNewDocumentOnline();
                        if (!serverSaveResult.IsOk)
                        {
                          await UserInteractionService.ShowAlertAsync(serverSaveResult.Message);
                          return;
                        }
                      }
                      else
                      {
                        // InsertNewRecord returns the stored document; null is turned into an
                        // exception.
                        Data = await factory.InsertNewRecord<IssuedInvoiceNumericalSerie>(Data, token);
                        if (Data == null)
                        {
                          throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
                        }

                        await ProcessPrint(Data);

                        // IsSyncing is set before SyncSendItem; its result is not checked here.
                        Data.IsSyncing = true;
                        await SyncManager.SyncSendItem(Data);

                        defaultNumericalSerie = ActualNumericalSerie;
                        defaultDocumentNumber = Data.DocumentNumber;
                      }
                    }
                    else
                    {
                      // Existing documents are saved against the stored state read earlier, and a
                      // failure only shows its message.
                      CommonOperationResult updateResult = await SaveUpdatedDocument(savedDocumentState, token);
                      if (!updateResult.IsOk)
                      {
                        await UserInteractionService.ShowAlertAsync(updateResult.Message);
                        return;
                      }
                    }

                    // Related entities are refreshed only with a connection, using the stored
                    // state from before the save as the baseline.
                    if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                    {
                      await SynchronizeRelatedEntitiesFromApi(Data, savedDocumentState);
                    }

                    // After a successful save the change markers and the forced-online flag are
                    // cleared.
                    await LoadAdditionalChildViewModelData();
                    WasChanged = false;
                    ClearIsOnlineSavingForcedFlag();
                  }
                  catch (OperationCanceledException)
                  {
                    return;
                  }
                }
                // Shown after the progress indicator is gone.
                await ShowMissingIbanInfo();
              }
            }
            else
            {
              return;
            }
          }
          else
          {
            return;
          }
        }
        else
        {
          AttachErrors(validationResults);
          RaisePropertyChanged(nameof(Errors));
          NotifyErrorEvent();
          return;
        }
      }
      
      // Runs on both paths, but its own check makes it show only when the action starts outside
      // edit mode.
      await ShowIssuedInvoiceCorrectiveTaxDocumentInfo();

      // The snapshot is taken before the toggle so later deduction changes are measured from this
      // point.
      originalItems = Data?.Items.ToList();
      await ToggleEditMode();
    }

    /// <summary>
    /// Before an existing invoice enters edit mode, warns when corrective documents refer to it;
    /// IsInEditMode is still true here after a save, so no alert follows a save.
    /// </summary>
    private async Task ShowIssuedInvoiceCorrectiveTaxDocumentInfo()
    {
      if (!IsConcept && !IsInEditMode)
      {
        List<string> documentNumbers = new List<string>();
        List<string> result;
        // Czech locale looks up corrective tax documents; any other locale combines credit notes
        // and debit notes.
        if (ApplicationLocale.IsCzech)
        {
          result = await Mvx.IoCProvider.Resolve<IssuedInvoiceCorrectiveTaxDocumentService>().GetDocumentNumbersFromIssuedInvoiceCorrectiveTaxDocumentWithLinkToIssuedInvoice(Data.Guid);
          documentNumbers = result;
        }
        else
        {
          documentNumbers.AddRange(await Mvx.IoCProvider.Resolve<IssuedInvoiceCreditNoteService>().GetDocumentNumbersFromIssuedInvoiceCorrectiveTaxDocumentWithLinkToIssuedInvoice(Data.Guid));
          documentNumbers.AddRange(await Mvx.IoCProvider.Resolve<IssuedInvoiceDebitNoteService>().GetDocumentNumbersFromIssuedInvoiceCorrectiveTaxDocumentWithLinkToIssuedInvoice(Data.Guid));  
        }

        // No related document numbers means no alert.
        if (!documentNumbers.Any())
        {
          return;
        }

        string message = string.Format(SharedStrings.IssuedInvoiceWithLinkToIssuedInvoiceCorrectiveTaxDocumentEditText, documentNumbers.JoinStringsWith(", "));
        await UserInteractionService.ShowAlertAsync(message);
      }
    }

    /// <summary>
    /// Reports whether deduction items were added or removed since the snapshot, matched by Guid;
    /// edits to an item that keeps its Guid do not count.
    /// </summary>
    private bool ItemsWithDeductionHaveChanged(List<IssuedInvoiceItem> deductionItems)
    {
      // Without a snapshot, nothing is treated as changed.
      if (originalItems == null || deductionItems == null)
      {
        return false;
      }

      // Example: snapshot deductions G1 and G2, current items G1 and a new one, so G2 is removed
      // and the new item is added, giving true.
      var itemChanges = deductionItems.DetermineChangesFrom(originalItems.Where(x => x.AdvanceInvoiceGuid.HasValue), x => x.Guid);

      return itemChanges.RemovedItems.Any() || itemChanges.NewItems.Any();
    }

    /// <summary>
    /// After the base load, takes the item snapshot and, when a document exists, asks the service
    /// for its corrective document relation.
    /// </summary>
    protected override async Task LoadDataAsync(CancellationToken token)
    {
      await base.LoadDataAsync(token);

      originalItems = Data?.Items.ToList();
      if(Data != null)
      {
        HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument = await IssuedInvoiceService.HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(Data.Guid);
      }
    }

    /// <summary>
    /// The null checks make repeated calls safe: each message type gets one subscription, and all
    /// three route to the same handler.
    /// </summary>
    protected override void SubscribeMessageHandlers()
    {
      base.SubscribeMessageHandlers();

      if(onIssuedInvoiceCorrectiveTaxDocumentChangeSubscriptionToken == null)
      {
        onIssuedInvoiceCorrectiveTaxDocumentChangeSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceCorrectiveTaxDocument>>(m => OnCorrectiveTaxDocumentCreated(m.Item));
      }

      if (onIssuedInvoiceCreditNoteChangeSubscriptionToken == null)
      {
        onIssuedInvoiceCreditNoteChangeSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceCreditNote>>(m => OnCorrectiveTaxDocumentCreated(m.Item));
      }

      if (onIssuedInvoiceDebitNoteChangeSubscriptionToken == null)
      {
        onIssuedInvoiceDebitNoteChangeSubscriptionToken = Messenger.Subscribe<ItemChangedMessage<IssuedInvoiceDebitNote>>(m => OnCorrectiveTaxDocumentCreated(m.Item));
      }
    }

    /// <summary>
    /// The invoice view model is its own parent for the base class's generic plumbing.
    /// </summary>
    protected override IssuedInvoiceViewModel GetParentViewModel() => this;

    /// <summary>
    /// Any change to a corrective tax document, credit note or debit note that names this invoice
    /// as corrected re-reads the relation from the service instead of setting it to true, so the
    /// flag follows the stored state.
    /// </summary>
    private async void OnCorrectiveTaxDocumentCreated(IIssuedInvoiceCorrectiveTaxDocument correctiveDocument)
    {
      if(correctiveDocument == null)
      {
        return;
      }

      // Messages about other invoices are ignored.
      if(correctiveDocument.CorrectedDocumentGuid != Data.Guid)
      {
        return;
      }

      var hasInvoice = await IssuedInvoiceService.HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument(correctiveDocument.CorrectedDocumentGuid);
      // Setting the property updates IsForeignCurrencyEditable for the view.
      HasInvoiceRelationToIssuedInvoiceCorrectiveTaxDocument = hasInvoice;
    }
  }
}
