/*
 * Offers a menu of document types that can be started for a given business partner, and opens the
 * chosen document's detail screen pre-linked to that partner. ShowAddDocumentChoiceDialog builds
 * the menu entries and passes them to the choice dialog service. Each entry's action calls the
 * generic AddNewDocument with its own document type and view model type, captured together with
 * the partner. AddNewDocument checks add rights and whether a synchronization is running, logs the
 * event, and navigates through CurrentViewModel, so it depends on the base class having a current
 * view model set.
 */
using ChoiceEnums = Pohoda.Core.Services.Dialogs.ChoiceDialogService.ChoiceEnums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Providers;
using Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoice;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ExpenseCashTransaction;
using Pohoda.Core.ViewModels.Documents.CashTransactions.ReceiptCashTransaction;
using Pohoda.Core.ViewModels.Documents.IssuedInvoice;
using Pohoda.Core.ViewModels.Documents.IssuedOffers;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Core.ViewModels.Documents.ReceivedOrders;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Core.ViewModels.Messaging;
using RecordCountLimitCheckService = Pohoda.Core.Services.RecordCountLimit.RecordCountLimitCheckService;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class BusinessPartnerViewModelService : SyncableEntityViewModelServiceBase<BusinessPartner>
    {
        public async Task ShowAddDocumentChoiceDialog(BusinessPartner businessPartner)
        {
            // Entries are appended in a fixed order, so the menu order follows the order of the
            // Add calls below.
            List<ChoiceDialogItem<ChoiceEnums.DocumentTypeChoiceEnum>> dialogItems = new List<ChoiceDialogItem<ChoiceEnums.DocumentTypeChoiceEnum>>();

            // The received and issued invoice entries are added unconditionally; every later entry
            // depends on its AppFeatureDetection flag.
            dialogItems.Add(
                ChoiceDialogItem.Create(
                    SharedStrings.ReceivedInvoiceReversedName,
                    ChoiceEnums.DocumentTypeChoiceEnum.ReceivedInvoice,
                    async () => await AddNewDocument<ReceivedInvoice, ReceivedInvoiceViewModel>(businessPartner)));

            dialogItems.Add(
                ChoiceDialogItem.Create(
                    SharedStrings.IssuedInvoiceReversedName,
                    ChoiceEnums.DocumentTypeChoiceEnum.Invoice,
                    async () => await AddNewDocument<IssuedInvoice, IssuedInvoiceViewModel>(businessPartner)));

            // When a feature flag is false its entry is left out completely rather than shown
            // disabled. With only these two flags off, for example, the menu holds seven entries.
            if (AppFeatureDetection.IsIssuedOfferSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.IssuedOfferTitle,
                        ChoiceEnums.DocumentTypeChoiceEnum.IssuedOffer,
                        async () => await AddNewDocument<IssuedOffer, IssuedOfferViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsReceivedOrderSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.ReceivedOrderReversedName,
                        ChoiceEnums.DocumentTypeChoiceEnum.ReceivedOrder,
                        async () => await AddNewDocument<ReceivedOrder, ReceivedOrderViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsReceiptCashTransactionSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.ReceiptCashTransactionReversedName,
                        ChoiceEnums.DocumentTypeChoiceEnum.ReceiptCashTransaction,
                        async () => await AddNewDocument<ReceiptCashTransaction, ReceiptCashTransactionViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsExpenseCashTransactionSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.ExpenseCashTransactionReversedName,
                        ChoiceEnums.DocumentTypeChoiceEnum.ExpenseCashTransaction,
                        async () => await AddNewDocument<ExpenseCashTransaction, ExpenseCashTransactionViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsSaleVoucherSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.SaleVoucher,
                        ChoiceEnums.DocumentTypeChoiceEnum.SaleVoucher,
                        async () => await AddNewDocument<SaleVoucher, SaleVoucherViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsIssueSlipSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.IssueSlipTitle,
                        ChoiceEnums.DocumentTypeChoiceEnum.IssueSlip,
                        async () => await AddNewDocument<IssueSlip, IssueSlipViewModel>(businessPartner)));
            }

            if (AppFeatureDetection.IsAdvanceInvoiceSupported)
            {
                dialogItems.Add(
                    ChoiceDialogItem.Create(
                        SharedStrings.IssuedAdvanceInvoiceReversedName,
                        ChoiceEnums.DocumentTypeChoiceEnum.AdvanceInvoice,
                        async () => await AddNewDocument<AdvanceInvoice, AdvanceInvoiceViewModel>(businessPartner)));
            }

            // The title and the list built above are all the dialog receives; no entry is
            // preselected here.
            ChoiceDialogArgs<ChoiceEnums.DocumentTypeChoiceEnum> choiceArgs = ChoiceDialogArgs.CreateWithTitle(
                SharedStrings.ListItemActionCreateDocument,
                dialogItems);

            // AddNewDocument runs only if the dialog service invokes one of the entry actions; if
            // the user makes no choice, nothing further happens in this class.
            await Mvx.IoCProvider.Resolve<IChoiceDialogService>().ShowDialogAndExecuteAction(choiceArgs);
        }

        /// <summary>
        /// TDocument is used for the rights check and the logged type name, and TViewModel is the
        /// navigation target. The two must belong together, as in the pairs listed above.
        /// </summary>
        private async Task AddNewDocument<TDocument, TViewModel>(BusinessPartner businessPartner)
            where TDocument : IDocument
            where TViewModel : IMvxViewModel<NavigationParentItemDetail>
        {
            // The rights check runs inside the context scope of the current view model. That scope
            // is disposed before the synchronization check and navigation run.
            using (Mvx.IoCProvider.Resolve<IViewModelContextProvider>().DoWithViewModel(CurrentViewModel))
            {
                // A false result ends the method quietly; nothing in this method shows a message
                // for it.
                bool hasRights = await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanAddNewEntity<TDocument>();
                if (!hasRights)
                    return;
            }

            // A running synchronization also aborts the action, even after the rights check has
            // passed.
            if (CurrentViewModel.CheckIfSynchronizationInProgress("NewEntityAction"))
                return;

            // Only the document type name is logged. No partner data is included.
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("DocumentCreatedFromAddressBook")
                .WithEventProperty("DocumentType", typeof(TDocument).Name));

            // Only the partner's Guid is passed as ParentGuid; the detail view model receives no
            // document instance and must build the new document from that Guid.
            await CurrentViewModel.NavigateTo<TViewModel>(new NavigationParentItemDetail
            {
                ParentGuid = businessPartner.Guid
            });
        }
    }
}
