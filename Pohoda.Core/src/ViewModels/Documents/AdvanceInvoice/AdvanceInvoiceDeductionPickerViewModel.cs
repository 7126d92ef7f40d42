/*
 * Lets the user pick non-applied advance invoices to deduct on an issued invoice. Prepare takes
 * the invoice and its already chosen advance-invoice GUIDs from NavigationStaticCache, and the
 * partner and currency from the navigation parameters. LoadListAsync fetches the candidates,
 * filters and sorts them, and marks the ones already chosen. ItemSelected toggles entries in
 * SelectedItems, and search filters the loaded list locally. ConfirmCommand either clears
 * deductions locally or asks the server to add the selected deductions to the invoice concept,
 * then publishes the updated shared object and closes.
 */
using MvvmCross.Commands;
using Pohoda.Core.Api.SyncableEntities.Documents.AdvanceInvoices;
using Pohoda.Core.Api.SyncableEntities.Documents.IssuedInvoices;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using MvvmCross;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Plugin.Connectivity;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.Documents.AdvanceInvoice
{
    public class AdvanceInvoiceDeductionPickerViewModel : ListViewModelBase<DataModels.Documents.AdvanceInvoice,
        NavigationParentItemDetail>, IPickerViewModel
    {
        #region Members

        /// <summary>
        /// Shared object read from the navigation cache; it is changed in place and published back
        /// to subscribers on confirm.
        /// </summary>
        private InvoiceWithAdvanceInvoiceGuids _data;
        /// <summary>
        /// Full candidate list after partner filtering and sorting; search filters from this list,
        /// and it stays null until the first successful load.
        /// </summary>
        private List<DataModels.Documents.AdvanceInvoice> notFilteredList;
        private string _bpText;
        private Guid? _businessPartnerGuid;
        private Guid currencyGuid;
        #endregion

        #region Properties

        /// <summary>
        /// Holds the selected advance invoices in click order; it is cleared and rebuilt on each
        /// load.
        /// </summary>
        private List<DataModels.Documents.AdvanceInvoice> SelectedItems { get; }

        public ICommand ConfirmCommand => new MvxCommand(async () =>
        {
            // With no selection and no previously chosen deductions, no server call is made.
            // Invoice items linked to any loaded advance invoice are removed, the GUID list is
            // emptied, the result is published and the picker closes.
            if (SelectedItems.Count == 0 && _data.AdvanceInvoiceGuids.Count() == 0)
            {
                _data.IssuedInvoice.Items.RemoveAll(x => notFilteredList != null && notFilteredList.Any(y =>
                    x.AdvanceInvoiceGuid.HasValue && x.AdvanceInvoiceGuid.Value == y.Guid));
                _data.AdvanceInvoiceGuids = new List<Guid>();

                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>>())
                {
                    Messenger.Publish(new ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>
                    (
                        this,
                        ItemActionEnum.SELECTED,
                        _data
                    ));
                }

                CloseSelf();
                return;
            }

            // Only selected documents with a partner GUID are counted. For example, A (partner
            // P1), B (P1) and C (no partner) give one distinct partner and pass, while P1 and P2
            // show the alert and keep the picker open.
            if (SelectedItems.Where(i => i.BusinessPartnerGuid.HasValue).Select(x => x.BusinessPartnerGuid).Distinct()
                    .Count() > 1)
            {
                await UserInteractionService.ShowAlertAsync(SharedStrings.ChooseDocumentsWithSameBusinessPartner);
                return;
            }

            // Applying deductions needs the server, so without a connection the user is told and
            // the picker stays open.
            if (!CrossConnectivity.Current.IsConnected)
            {
                await UserInteractionService.ShowMessageAsync(SharedStrings.DeductionNoInternet);
                return;
            }

            // The finally block ends the busy indicator on every path, including early returns and
            // exceptions.
            try
            {
                LoadingText = SharedStrings.DocumentAddDeductionLoading;
                BusyActionActivatorService.StartBusyAction();
                // The server returns the whole updated invoice concept with deduction items for
                // the selected GUIDs.
                var response = await Mvx.IoCProvider.Resolve<IssuedInvoiceApiClient>().AddAdvanceInvoiceDeductionsIntoInvoiceConcept(_data.IssuedInvoice,
                    SelectedItems.Select(x => x.Guid));
                if (!response.IsSuccess)
                {
                    await UserInteractionService.ShowMessageAsync(response.ErrorMessage);
                    return;
                }

                // If the server reports reduced item-template quantities, the user confirms;
                // answering no closes the picker without applying the server's invoice.
                if (response.Data.HasAdditionalInfoWithCode("InvoiceDeduction.ItemTemplateQuantityReduced"))
                {
                    if (!await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.BillingOfAdvanceInvoice, SharedStrings.RequiredQuantityOfSomeItemTemplateIsNotAvailable))
                    {
                        CloseSelf();
                        return;
                    }
                }

                // This may warn that some items were skipped because of missing storage rights;
                // processing continues either way.
                await Mvx.IoCProvider.Resolve<IssuedInvoiceViewModelService>().ShowErrorMessageIfItemsHaveNotBeenAddedToDocumentDueToNoStorageRights(response.Data, SharedStrings.BillingOfAdvanceInvoice);

                // The server's invoice and the current selection replace the shared data before it
                // is published.
                _data.IssuedInvoice = response.Data;
                _data.AdvanceInvoiceGuids = SelectedItems.Select(x => x.Guid);

                if (Messenger.HasSubscriptionsFor<ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>>())
                {
                    Messenger.Publish(new ItemChangedMessage<InvoiceWithAdvanceInvoiceGuids>
                    (
                        this,
                        ItemActionEnum.SELECTED,
                        _data
                    ));
                }
            }
            finally
            {
                BusyActionActivatorService.FinishBusyAction();
            }

            // Reached only when the try block finishes normally; the error returns inside it leave
            // the picker open.
            CloseSelf();
        });

        /// <summary>
        /// For example, three selected documents show the formatted count title, and no selection
        /// shows the default title.
        /// </summary>
        public override string Title => SelectedItems.Count != 0
            ? string.Format(SharedStrings.SelectedDocumentsWithCount, SelectedItems.Count)
            : SharedStrings.DeductionTitleDefault;

        public string BpText
        {
            get => _bpText;
            set
            {
                _bpText = value;
                RaisePropertyChanged(() => BpText);
            }
        }

        /// <summary>
        /// When an already selected item is deselected, invoice items tied to that advance invoice
        /// are first removed from the in-memory invoice. The item is then toggled, SelectedItems is
        /// kept in step and the title is refreshed.
        /// </summary>
        public override ICommand ItemSelected => new MvxCommand<DataModels.Documents.AdvanceInvoice>(item =>
        {
            if (item.Selected)
            {
                _data.IssuedInvoice.Items.RemoveAll(x => x.AdvanceInvoiceGuid == item.Guid);
            }

            item.Selected = !item.Selected;

            if (item.Selected)
            {
                SelectedItems.Add(item);
            }
            else
            {
                SelectedItems.Remove(item);
            }

            RaisePropertyChanged(() => Title);
        });

        #endregion Properties

        public AdvanceInvoiceDeductionPickerViewModel()
        {
            SelectedItems = new List<DataModels.Documents.AdvanceInvoice>();
        }

        /// <summary>
        /// The cached object is read with an as-cast, so any other cached type leaves _data null.
        /// Skip is reset so the list loads from the start.
        /// </summary>
        public override void Prepare(NavigationParentItemDetail parameters)
        {
            base.Prepare(parameters);
            _data = NavigationStaticCache.CachedObject as InvoiceWithAdvanceInvoiceGuids;
            _businessPartnerGuid = parameters.BusinessPartnerGuid;
            currencyGuid = parameters.CurrencyGuid;
            Skip = 0;
        }

        /// <summary>
        /// Opens the advance invoice detail; a null entity navigates with Guid.Empty.
        /// </summary>
        protected override async System.Threading.Tasks.Task NavigateToDetail(DataModels.Documents.AdvanceInvoice entity, bool editable = true)
        {
            await this.NavigateToAsync<AdvanceInvoiceViewModel>(new NavigationParentItemDetail
            {Guid = entity?.Guid ?? Guid.Empty, Editable = editable});
        }
        /// <summary>
        /// The skip value is not sent to the API; the whole list is fetched and skip is only passed
        /// on to UpdateRecordListWithLoadedRecords.
        /// </summary>
        protected override async System.Threading.Tasks.Task LoadListAsync(int skip, System.Threading.CancellationToken cancelToken)
        {
            LoadingText = SharedStrings.LoadingDeductionDocuments;
            var response = await Mvx.IoCProvider.Resolve<AdvanceInvoiceApiClient>().GetNonAppliedAdvanceInvoiceList(_businessPartnerGuid, currencyGuid, cancelToken);

            if (!response.IsSuccess)
            {
                // Errors caused by a cancelled request are not shown to the user.
                if (!cancelToken.IsCancellationRequested)
                    await UserInteractionService.ShowMessageAsync(response.ErrorMessage);
                return;
            }

            // With no partner given, all documents are kept. Sorting puts the oldest date first,
            // and documents with the same date are ordered by descending document number.
            notFilteredList = response.Data
                .Where(r => _businessPartnerGuid == null || r.BusinessPartnerGuid==_businessPartnerGuid)
                .OrderBy(x => x.Date)
                .ThenByDescending(x => x.DocumentNumber)
                .ToList();

            // Cleared before re-marking, so reloading does not add duplicate selections.
            SelectedItems.Clear();

            // The symbol of the picker's single currency is looked up once and set on every row.
            var currencySymbol = App.Session.Currencies.Find(x => x.Guid == currencyGuid).GetSymbolOrCode();
            foreach (var item in notFilteredList)
                {
                item.CurrencySymbol = currencySymbol;
            }

            // Marks documents whose GUIDs were already chosen; GUIDs not present in the loaded
            // list are ignored.
            foreach (var item in _data.AdvanceInvoiceGuids)
            {
                var index = notFilteredList.FindIndex(x => x.Guid == item);
                if (index > -1)
                {
                    SelectedItems.Add(notFilteredList[index]);
                    notFilteredList[index].Selected = true;
                }
            }

            // The partner name for the header is loaded only when the picker is limited to one
            // partner.
            if (_businessPartnerGuid != null)
                BpText = (await Mvx.IoCProvider.Resolve<BusinessPartnerService>()
                    .GetEntityAsync(_businessPartnerGuid.Value, cancelToken)).CompanyNameOrName;

            UpdateRecordListWithLoadedRecords(skip, notFilteredList);
        }

        /// <summary>
        /// Reports no order change for any pair of items.
        /// </summary>
        protected override bool CheckItemOrderChange(DataModels.Documents.AdvanceInvoice oldItem,
            DataModels.Documents.AdvanceInvoice newItem)
        {
            return false;
        }

        /// <summary>
        /// Filters the loaded list locally: a document matches when its normalized company or name,
        /// or its normalized document number, contains the normalized keyword. Before the first
        /// load, only the keyword is stored.
        /// </summary>
        protected override System.Threading.Tasks.Task SearchFilterAsync(string searchedKeyword)
        {
            NormalizedKeyword = searchedKeyword.NormalizeForSearch();

            if (notFilteredList == null)
            {
                return System.Threading.Tasks.Task.CompletedTask;
            }

            var filteredResults = notFilteredList.Where(x =>
                (x.CompanyNameOrNameNormalized != null && x.CompanyNameOrNameNormalized.Contains(NormalizedKeyword)) ||
                (x.DocumentNumberNormalized != null && x.DocumentNumberNormalized.Contains(NormalizedKeyword))
            );

            Items = new MvvmCross.ViewModels.MvxObservableCollection<DataModels.Documents.AdvanceInvoice>(filteredResults);
            IsListEmpty = Items?.Count == 0;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
