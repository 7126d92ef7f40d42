/*
 * Main issue slip document view model. It builds the five child tabs and ties editability to the
 * slip's status and its invoice relation. It requires an internet connection to enter edit mode,
 * and it makes saving require one once editing starts or an item is deleted. Its command for
 * adding received orders passes the current slip and its already linked order items to a picker
 * through a static cache, then navigates to that picker.
 */
using System;
using MvvmCross.Commands;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Plugin.Connectivity;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.NumericalSeries;
using Pohoda.Core.Helpers;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    public class IssueSlipViewModel : DocumentViewModelBase<
        IssueSlip,
        IssueSlipItem,
        IssueSlipViewModel,
        IssueSlipNumericalSeries,
        IssueSlipFactory,
        IssueSlipItemViewModel
    >
    {
        public override string Title => SharedStrings.IssueSlipTitle;

        public override bool IsIssueSlipStatusVisible => true;

        /// <summary>
        /// Currency becomes read-only once the slip is related to an invoice. _data_PropertyChanged
        /// re-raises this property when that relation flag changes.
        /// </summary>
        public override bool IsForeignCurrencyEditable => base.IsForeignCurrencyEditable && !Data.HasRelationToInvoice;
        public override bool IsExchangeRateEditable => IsInEditMode;

        /// <summary>
        /// A finished slip locks significant item data even when the base would allow edits.
        /// </summary>
        public override bool CanEditDocumentItemSignificantData => base.CanEditDocumentItemSignificantData && Data.IssueSlipStatus.NotIn(IssueSlipStatusEnum.Finished);

        /// <summary>
        /// False while no document is loaded, because the null-conditional result is compared with
        /// true.
        /// </summary>
        public override bool IsDocumentFinished => Data?.IssueSlipStatus.In(IssueSlipStatusEnum.Finished) == true;

        public ICommand AddReceivedOrderCommand
        {
            get
            {
                return new MvxAsyncCommand(async () =>
                    {
                        if (Data == null)
                            return;

                        // Transferring orders needs a connection, and this is checked before
                        // anything is cached.
                        if (!CrossConnectivity.Current.IsConnected)
                        {
                            await UserInteractionService.ShowMessageAsync(SharedStrings.ForOrdersTransferYouNeedInternetConnection);
                            return;
                        }
                
                        // Gives the picker the slip and the distinct received order item ids
                        // already on it. For example, items linked to X, X and Y produce ids X and
                        // Y, and unlinked items are left out.
                        NavigationStaticCache.CachedObject = new DocumentWithLinkedDocumentIds<IssueSlip, IssueSlipItem>
                        {
                            TargetDocument = Data,
                            LinkedDocumentItemIds = Data.Items
                                        .Where(x => x.ReceivedOrderItemGuid.HasValue)
                                        .Select(x => x.ReceivedOrderItemGuid.Value)
                                        .Distinct()
                        };
        
                        // The slip's business partner and currency are passed to the picker as
                        // navigation parameters.
                        NavigateTo<Pohoda.Core.ViewModels.Documents.DocumentPickers.ReceivedOrderIntoIssueSlipPickerViewModel>(new NavigationParentItemDetail { BusinessPartnerGuid = Data.BusinessPartnerGuid, CurrencyGuid = Data.CurrencyGuid});
                        
                    }
                );
            }
        }

        protected override void LoadChildrenViewModels()
        {
            HeaderViewModel = new IssueSlipHeaderChildViewModel();
            DetailViewModel = new IssueSlipDetailChildViewModel();
            ItemsViewModel = new IssueSlipItemListChildViewModel();
            VatViewModel = new IssueSlipVatChildViewModel();
            NoteViewModel = new IssueSlipNoteChildViewModel();
        }

        public override async Task OnDocumentItemDeleted(IssueSlipItem item)
        {
            await base.OnDocumentItemDeleted(item);
            ForceOnlineSaving(SharedStrings.InternetConnectionRequiredWhenSavingReceivedOrderWithChangedItems);
        }

        protected override async Task ToggleEditMode()
        {
            // Leaving edit mode needs no connection check.
            if (IsInEditMode)
            {
                await base.ToggleEditMode();
                return;
            }
            
            // Entering edit mode is refused while offline. Once entry is allowed, the document is
            // flagged so that its save also requires a connection.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.InternetConnectionRequiredToEditDocument);
                return;
            }
            
            ForceOnlineSaving(SharedStrings.InternetConnectionRequiredToSaveDocument);
            await base.ToggleEditMode();
        }

        protected override void _data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base._data_PropertyChanged(sender, e);
            if (e.PropertyName.Equals(nameof(Data.HasRelationToInvoice)))
            {
                RaisePropertyChanged(nameof(IsForeignCurrencyEditable));
            }
        }
    }
}
