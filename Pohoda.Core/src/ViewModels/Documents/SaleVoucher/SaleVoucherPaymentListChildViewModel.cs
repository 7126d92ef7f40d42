/*
 * Shows and edits the payments of a sale voucher as a child list of the parent voucher view model.
 * The list in Items and the parent's Parent.Data.SaleVoucherPayments are kept in step by hand.
 * After each load, delete or update, the code refreshes the totals, the payment type shown in the
 * header and the payment count stored on each item. Deleting and editing first ask the user to
 * confirm when the payment is tied to a payment terminal or has already been synced. Editing
 * passes the voucher and payment to the detail view through NavigationStaticCache before
 * navigating, and edited or new payments come back through UpdateSaleVoucherPaymentInList or
 * ChangeDocumentItemFromCache.
 */
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Helpers;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.ViewModels.Documents.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels.Documents.SaleVoucher
{
    public class SaleVoucherPaymentListChildViewModel : ListChildViewModelBase<SaleVoucherViewModel, DataModels.Documents.SaleVoucher, SaleVoucherPayment, NavigationParentItemDetail>
    {
        /// <summary>
        /// True only when the eKasa data exists, IsPrinted returns false, and the parent is in edit
        /// mode. A null Data or Ekasa makes the comparison null == false, which is false, so
        /// editing is refused.
        /// </summary>
        public bool CanEditPayments
        {
            get
            {
                if (Parent?.Data?.Ekasa?.IsPrinted() == false)
                {
                    return Parent?.IsInEditMode ?? false;
                }

                return false;
            }
        }

        /// <summary>
        /// The payments tab is at index 3 for a sale voucher and at index 2 otherwise.
        /// </summary>
        public int TabIndex => Parent.IsSaleVoucher ? 3 : 2;

        public string DocumentTotalPriceTitle => $"{SharedStrings.TotalIn}{Parent.Data.CurrencySymbol}";

        private SaleVoucherPaymentService saleVoucherPaymentService;

        /// <summary>
        /// These values are computed from Parent.Data on every read and give 0 when Data is null.
        /// Bindings only refresh when UpdateTotalReceivedAndReturnedAmount or HandleDataChange
        /// raises their change events.
        /// </summary>
        public decimal TotalReceivedAmount => Parent.Data?.GetPaymentSum() ?? 0.0M;

        public decimal ReturnedAmount => Parent.Data?.GetReturnedAmount() ?? 0M;
        /// <summary>
        /// The returned amount is shown only when it is positive and the parent is a sale voucher.
        /// For example, 5 returned on a non-sale-voucher document stays hidden.
        /// </summary>
        public bool IsReturnedAmountVisible => ReturnedAmount > 0 && Parent.IsSaleVoucher;

        public bool IsAmountToPayVisible => Parent.IsSaleVoucher;

        /// <summary>
        /// The service is resolved from the MvvmCross container on first use and then cached in the
        /// field.
        /// </summary>
        protected SaleVoucherPaymentService SaleVoucherPaymentService =>
            saleVoucherPaymentService ?? (saleVoucherPaymentService = Mvx.IoCProvider.Resolve<SaleVoucherPaymentService>());

        /// <summary>
        /// A new command is built on every get. Menu items that are not SaleVoucherPayment are
        /// ignored. Payments still Waiting or InProgress at the terminal get a terminal-specific
        /// warning, and all other payments get a plain yes/no delete prompt.
        /// </summary>
        public virtual ICommand DeleteClick => new MvxAsyncCommand<ListItemMenuClickEventArgs>(
            async args =>
            {
                if (!(args.Item is SaleVoucherPayment item))
                {
                    return;
                }

                if (item.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting, PaymentTerminalStatusEnum.InProgress))
                {
                    DialogChoice saveAndCloseOption = new DialogChoice { ButtonText = SharedStrings.Yes };
                    DialogChoice cancelChoice = new DialogChoice { ButtonText = SharedStrings.No };
                    object decision = await UserInteractionService.ShowDecisionDialogAsync(
                        SharedStrings.PaymentTerminalTitle,
                        SharedStrings.ThePaymentYouWantToDeleteIsWaitingToBeSentToThePaymentTerminalAreYouSureYouWantToContinue,
                        cancelChoice,
                        saveAndCloseOption);
                    // The result is compared by reference with cancelChoice, so any result other
                    // than that exact object, including the Yes choice, goes on to delete.
                    if (decision == cancelChoice)
                    {
                        return;
                    }

                    await DeleteItem(item, CancellationToken.None);
                }
                else
                {
                    bool confirmResult =
                        await UserInteractionService.ShowYesNoDialogAsync(
                            SharedStrings.DialogDeleteTitle,
                            SharedStrings.AreYouSureYouWantToDeletePayment);
                    if (confirmResult)
                    {
                        await DeleteItem(item, CancellationToken.None);
                    }
                }
            }
        );
        

        /// <summary>
        /// Removes the payment from both Items and the parent data, where every entry with the same
        /// Guid is removed. It then recalculates the document and notifies the parent.
        /// IsFullPaymentAllowed is off while these updates run and is set back on at the end. The
        /// work is synchronous, and the method returns an already completed task.
        /// </summary>
        public override Task DeleteItem(SaleVoucherPayment item, CancellationToken token)
        {
            Parent.IsFullPaymentAllowed = false;

            Parent.WasChanged = true;
            Items.Remove(item);
            Parent.Data.SaleVoucherPayments.RemoveAll(x => x.Guid == item.Guid);

            // This runs after the data removal, because the totals read Parent.Data when their
            // change events fire.
            UpdateTotalReceivedAndReturnedAmount();

            Parent.RecalculateDocumentRecapitulation(DocumentCalculationReason.PaymentsChanged);

            IsListEmpty = Items.Count == 0;
            

            UpdateSelectedPaymentType();
            UpdateNumberSaleVoucherPaymentOnItems();
            // The parent is told about the deletion only after the list, totals, header and
            // numbering reflect it.
            Parent.OnSaleVoucherPaymentDeleted(item);

            Parent.IsFullPaymentAllowed = true;

            return Task.CompletedTask;
        }

        /// <summary>
        /// Items is replaced by a new collection holding the same payment objects as Parent.Data,
        /// not changed in place. When Data is null, Items is left as it was.
        /// </summary>
        protected override Task LoadListAsync(CancellationToken token)
        {
            if (Parent?.Data == null)
            {
                return Task.CompletedTask;
            }

            MvxObservableCollection<SaleVoucherPayment> saleVoucherPayments = new MvxObservableCollection<SaleVoucherPayment>();

            Parent.Data.SaleVoucherPayments.ForEach(x => saleVoucherPayments.Add(x));

            Items = saleVoucherPayments;

            UpdateSelectedPaymentType();
            UpdateTotalReceivedAndReturnedAmount();
            UpdateNumberSaleVoucherPaymentOnItems();

            return Task.CompletedTask;
        }

        public override Task LoadAdditionalData()
        {
            // Covers a voucher with exactly one payment while the list is still empty. That
            // payment's name is looked up by its payment type, written onto the data object, and
            // the payment is added to Items.
            if (Items.Count == 0 && Parent.Data.SaleVoucherPayments.Count == 1)
            {
                Parent.Data.SaleVoucherPayments[0].Name = SaleVoucherPaymentService.GetPaymentTypeName(Parent.Data.SaleVoucherPayments[0].PaymentTypeGuid);
                Items.Add(Parent.Data.SaleVoucherPayments[0]);
            }
            return base.LoadAdditionalData();
        }

        public override List<string> GetActionList(SaleVoucherPayment item)
        {
            // Payments offer no per-item menu actions, and search filtering does nothing.
            return new List<string>();
        }

        public override void SearchFilter(string keyword) { }

        protected override void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            base.OnItemsChanged(sender, notifyCollectionChangedEventArgs);
            // Whether the header's payment type can be edited depends on the payments, so that
            // flag is raised again on every collection change.
            Parent.HeaderViewModel.RaisePropertyChanged(() => Parent.HeaderViewModel.IsPaymentTypeEditable);
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            base.HandleParentChange(message);
            // Names are filled after the base class takes in the new parent data, so they apply to
            // the new payment list, which may be null.
            SaleVoucherPaymentService.FillSaleVoucherPaymentNames(Parent.Data?.SaleVoucherPayments);
            RaisePropertyChanged(() => DocumentTotalPriceTitle);
        }

        public override void HandleDataChange(ParentDataChanged message)
        {
            // The property name is matched as a string. A new total with VAT changes the returned
            // amount and its visibility, so those are raised, and the header type and item
            // numbering are refreshed too.
            if (message.Property.Equals("TotalPriceWithVAT"))
            {
                RaisePropertyChanged(() => ReturnedAmount);
                RaisePropertyChanged(() => IsReturnedAmountVisible);
                UpdateSelectedPaymentType();
                UpdateNumberSaleVoucherPaymentOnItems();
            }

            if (message.Property.Equals("CurrencySymbol"))
            {
                RaisePropertyChanged(() => DocumentTotalPriceTitle);
            }
        }

        public override void OnParentViewModelPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnParentViewModelPropertyChanged(args);

            // Switching IsSaleVoucher changes both visibility rules, so both are raised.
            if (args.PropertyName.Equals(nameof(Parent.IsSaleVoucher)))
            {
                RaisePropertyChanged(() => IsReturnedAmountVisible);
                RaisePropertyChanged(() => IsAmountToPayVisible);
            }
        }

        protected override bool CheckItemOwnership(SaleVoucherPayment item)
        {
            // A payment belongs to this list when its SaleVoucherGuid equals the Guid of the
            // parent voucher.
            return item.SaleVoucherGuid == Parent.Data.Guid;
        }

        public async Task EditFirstPayment()
        {
            // The first payment is taken from the parent data, not from Items. With no payments,
            // nothing happens.
            SaleVoucherPayment payment = Parent.Data.SaleVoucherPayments.FirstOrDefault();
            if (payment != null)
            {
                await ItemSelectedAction(payment);
            }
        }

        protected override async Task ItemSelectedAction(SaleVoucherPayment saleVoucherPayment)
        {
            // The sync and terminal checks run only in edit mode. In read mode the detail view
            // opens without any prompt.
            if (Parent.IsInEditMode && !await CanEditSaleVoucherPayment(saleVoucherPayment))
            {
                return;
            }

            // This must be set before navigating, because the detail view is told through
            // IsFromStaticCache to read the voucher and payment from this cache.
            NavigationStaticCache.CachedObject = new SaleVoucherPaymentDetailTransferData
            {
                SaleVoucher = Parent.Data,
                SaleVoucherPayment = saleVoucherPayment,
            };

            // This gives -1 when the payment is in the data but not in Items.
            int indexOfItem = Items.IndexOf(saleVoucherPayment);

            // A Waiting payment the user has agreed to edit stays editable. An InProgress payment,
            // or a document printed on the eKasa printer, opens read-only.
            bool isEditable = Parent.IsInEditMode
                              && saleVoucherPayment.PaymentTerminalStatus.NotIn(PaymentTerminalStatusEnum.InProgress)
                              && !Parent.IsPrintedOnEkasaPrinter;

            DocumentItemViewModelInitParam parameters = new DocumentItemViewModelInitParam
            {
                Guid = saleVoucherPayment.Guid,
                ParentGuid = Parent.Data.Guid,
                IsInEditMode = isEditable,
                IsEditable = isEditable,
                ItemPosition = indexOfItem,
                IsFromStaticCache = true
            };
            await this.NavigateToAsync<SaleVoucherPaymentViewModel, DocumentItemViewModelInitParam>(parameters);
        }

        protected override void Resort()
        {
            if (Items == null)
            {
                return;
            }

            // OrderBy is stable, so payments with equal Order keep their current relative order.
            // Replacing Items fires the collection-level change handling.
            Items = new MvxObservableCollection<SaleVoucherPayment>(Items.OrderBy(x => x.Order));
        }

        protected override bool CheckItemOrderChange(SaleVoucherPayment oldItem, SaleVoucherPayment newItem)
        {
            // Returns true when the names differ, and ChangeDocumentItemFromCache then calls
            // Resort.
            return !oldItem.Name.Equals(newItem.Name);
        }

        /// <summary>
        /// Replaces the payment with the same non-empty Guid in place. Otherwise it appends the
        /// payment with Order set to one above the current maximum. For example, Orders 1, 2 and 5
        /// give 6, and an empty list gives 1. Only new payments trigger Resort. Parent.Data is not
        /// changed here.
        /// </summary>
        public void UpdateSaleVoucherPaymentInList(SaleVoucherPayment item)
        {
            Parent.WasChanged = true;
            bool created = false;
            int index = Items.ToList().FindIndex(x => x.Guid == item.Guid);
            if (item.Guid != Guid.Empty && index > -1)
            {
                Items[index] = item;
            }
            else
            {
                created = true;
                int maxOrder = 0;
                if (Items != null && Items.Count > 0)
                {
                    maxOrder = Items.Max(x => x.Order);
                }
                item.Order = ++maxOrder;
                Items.Add(item);
            }

            IsListEmpty = Items.Count == 0;
            if (created)
            {
                Resort();
            }

            UpdateSelectedPaymentType();
            UpdateNumberSaleVoucherPaymentOnItems();
            // The previous AfterItemChanged run's token is cancelled and a fresh source is
            // created, so each update starts a new run that is not awaited.
            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        /// <summary>
        /// position is an index into Items, so it must be in range before the indexer reads the old
        /// item. The old and new names are compared before the replace, and a difference triggers
        /// Resort.
        /// </summary>
        public void ChangeDocumentItemFromCache(SaleVoucherPayment item, int position)
        {
            Parent.WasChanged = true;
            SaleVoucherPayment oldItem = Items[position];
            bool orderChanged = false;

            if (CheckItemOrderChange(oldItem, item))
            {
                orderChanged = true;
            }

            Items[position] = item;

            if (orderChanged)
            {
                Resort();
            }

            AfterItemChangedCancellationToken?.Cancel();
            AfterItemChangedCancellationToken = new CancellationTokenSource();
            AfterItemChanged(AfterItemChangedCancellationToken.Token);
        }

        public void UpdateTotalReceivedAndReturnedAmount()
        {
            // Raised together because the received sum, the returned amount and its visibility all
            // come from the same payment data.
            RaisePropertyChanged(() => TotalReceivedAmount);
            RaisePropertyChanged(() => ReturnedAmount);
            RaisePropertyChanged(() => IsReturnedAmountVisible);
        }

        private async Task<bool> CanEditSaleVoucherPayment(SaleVoucherPayment saleVoucherPayment)
        {
            // Any PhSyncDate other than null or DateTimeOffset.MinValue counts as synced. A synced
            // payment gets an alert and is refused before any terminal prompt.
            string alertMessage = Parent.Data.PhSyncDate != null && Parent.Data.PhSyncDate != DateTimeOffset.MinValue
                ? SharedStrings.YouCannotEditRetailPaymentThatHasAlreadyBeenSyncedToPohoda
                : string.Empty;

            if (!alertMessage.IsNullOrEmpty())
            {
                await UserInteractionService.ShowAlertAsync(alertMessage);
                return await Task.FromResult(false);
            }

            // The checks run in order: already synced, then Waiting or InProgress at the terminal,
            // then WaitingForPaymentConfirmation. Declining any prompt returns false, and a
            // payment in none of these states returns true.
            if (saleVoucherPayment.PaymentTerminalStatus.In(PaymentTerminalStatusEnum.Waiting, PaymentTerminalStatusEnum.InProgress))
            {
                DialogChoice saveAndCloseOption = new DialogChoice { ButtonText = SharedStrings.Yes };
                DialogChoice cancelChoice = new DialogChoice { ButtonText = SharedStrings.No };
                object decision = await UserInteractionService.ShowDecisionDialogAsync(
                    SharedStrings.PaymentTerminalTitle,
                    SharedStrings.QuestionCanEditPayment,
                    cancelChoice,
                    saveAndCloseOption);
                if (decision == cancelChoice)
                {
                    return await Task.FromResult(false);
                }
            }

            if (saleVoucherPayment.PaymentTerminalStatus.In((PaymentTerminalStatusEnum.WaitingForPaymentConfirmation)))
            {
                bool userDecision = await UserInteractionService
                    .ShowYesNoDialogAsync(SharedStrings.PaymentTerminalTitle, SharedStrings.ThePaymentYouWishToEditHasBeenSentToThePaymentTerminalAreYouSureYouWantToContinue);

                if (userDecision == false)
                {
                    return await Task.FromResult(false);
                }
            }

            return await Task.FromResult(true);
        }

        /// <summary>
        /// Every payment stores the current number of payments in the list, so this must run after
        /// each add, remove or reload.
        /// </summary>
        private void UpdateNumberSaleVoucherPaymentOnItems()
        {
            if (Items == null)
            {
                return;
            }

            foreach (SaleVoucherPayment saleVoucherPayment in Items)
            {
                saleVoucherPayment.SetNumberUsedSaleVoucherPayment(Items.Count);
            }
        }

        /// <summary>
        /// Copies the first payment's type into the header's selected payment type. It stops when
        /// there are no payments, when the header already shows that type, or when the type is not
        /// found in the session's payment types.
        /// </summary>
        private void UpdateSelectedPaymentType()
        {
            if (Parent.HeaderViewModel == null || Parent.Data == null)
            {
                return;
            }

            if (Parent.Data.SaleVoucherPayments?.Count < 1 
                || Parent.Data.SaleVoucherPayments?[0].PaymentTypeGuid == Parent.HeaderViewModel?.SelectedPaymentType?.Guid)
            {
                return;
            }

            PaymentType paymentType = App.Session.PaymentTypes?.FirstOrDefault(x => x.Guid == Parent.Data.SaleVoucherPayments[0].PaymentTypeGuid);
            if (paymentType == null)
            {
                return;
            }

            try
            {
                // The header's check of the previously selected payment type is turned off while
                // the selection is set. The finally block turns it back on even if the setter
                // throws, and such exceptions are logged, not rethrown.
                SetIsEnabledCheckPreviouslySelectedPaymentType(false);
                Parent.HeaderViewModel.SelectedPaymentType = paymentType;
            }
            catch (Exception e)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(e, $"{GetType().Name}.{nameof(UpdateSelectedPaymentType)} - failed to set selected form of payment."));
            }
            finally
            {
                SetIsEnabledCheckPreviouslySelectedPaymentType(true);
            }
        }

        private void SetIsEnabledCheckPreviouslySelectedPaymentType(bool isEnabledCheckPreviouslySelectedPaymentType)
        {
            // The flag applies only when the header is a SaleVoucherHeaderChildViewModel. Other
            // header types are left untouched.
            if (Parent?.HeaderViewModel is SaleVoucherHeaderChildViewModel headerViewModel)
            {
                headerViewModel.IsEnabledCheckPreviouslySelectedPaymentType = isEnabledCheckPreviouslySelectedPaymentType;
            }
        }
    }
}
