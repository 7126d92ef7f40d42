/*
 * Builds the shared filter screen for document agendas: one section view model per filter area,
 * each bound to the matching section model inside FilterModel, plus a summary view model that
 * points back to this instance. ReloadFilterSectionViewModelFilterStates rebinds those sections to
 * the current FilterModel and resets the currency, center and activity choices. CheckFilter
 * rejects a filter with no synchronization state ticked before handing over to the base check.
 * RecomputeSummary asks the document service for per-row summary results and folds them into
 * home-currency totals, and into foreign-currency totals when the amount filter names a currency
 * other than the home one. Both services are resolved from the MvvmCross IoC container on first
 * use and then cached in their fields.
 */
using MvvmCross;
using Pohoda.Core;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.EntityService;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels;
using Pohoda.Core.Filters.SectionSqlGenerators.Data;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Filters.SectionViewModels.Components;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ViewModelServices;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    /// <summary>
    /// Subclasses supply the concrete filter model, document type and summary model; the summary
    /// view model built in InitializeFilterViewModel is typed by TDocumentFilterSummaryModel.
    /// </summary>
    public abstract class DocumentAgendaFilterViewModel<TDocumentFilterModel, TDocument, TDocumentFilterSummaryModel> : AgendaFilterViewModelBase<TDocumentFilterModel>, IDocumentAgendaFilterViewModel
       where TDocumentFilterModel : DocumentAgendaFilterModel, new()
       where TDocument : IDocument, new()
       where TDocumentFilterSummaryModel : DocumentFilterSummaryModel, new()
    {
        /// <summary>
        /// Dokument service
        /// </summary>
        private IDocumentService<TDocument> documentService;
        /// <summary>
        /// Dokument service
        /// </summary>
        protected IDocumentService<TDocument> DocumentService =>
            documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>());
        /// <summary>
        /// Datový model pro hlavičku dokladů
        /// </summary>
        public DateFromToFilterSectionViewModel IssuedDateFromToFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr dle cen dokladů
        /// </summary>
        public AmountFromToFilterSectionViewModel AmountFromToFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr obchodních partnerů
        /// </summary>
        public SearchedTextFilterSectionViewModel BusinessPartnerSearchedTextFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr synchronizace dokladů
        /// </summary>
        public SynchronizationStatusFilterSectionViewModel SynchronizationStatusFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr střediska a činnosti dokladů
        /// </summary>
        public DocumentCenterAndActivityFilterSectionViewModel DocumentCenterAndActivityFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filtr textu od textu do
        /// </summary>
        public TextFromToFilterSectionViewModel TextFromToFilterSectionViewModel { get; set; }
        /// <summary>
        /// Datový model pro filter součtů dokladů
        /// </summary>
        public DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel> DocumentFilterSummaryViewModel { get; set; }
        /// <summary>
        /// Service na dokument view model
        /// </summary>
        private IDocumentViewModelService<TDocument> documentViewModelService;

        /// <summary>
        /// Service na dokument view model
        /// </summary>
        protected IDocumentViewModelService<TDocument> DocumentViewModelService =>
            documentViewModelService ?? (documentViewModelService = Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>());
        /// <summary>
        /// Inicializuje <see cref="FilterViewModelBase{TFilterModel}.FilterModel"/>
        /// </summary>
        protected override async Task InitializeFilterViewModel()
        {
            // Each section takes its Filter from the matching property of FilterModel, and
            // ReloadFilterSectionViewModelFilterStates repeats the same pairing, so a new section
            // has to be wired up in both methods.
            IssuedDateFromToFilterSectionViewModel = new DateFromToFilterSectionViewModel
            {
                FilterTitle = GetIssuedDateFromToFilterSectionTitle(),
                Filter = FilterModel.IssueDateFromToFilterSectionModel
            };

            // Only this section gets a currency list and shows it; the CurrencyGuid chosen here
            // later decides in SetDocumentAgendaFilterModel whether foreign-currency totals are
            // filled.
            AmountFromToFilterSectionViewModel = new AmountFromToFilterSectionViewModel
            {
                FilterTitle = SharedStrings.LQAmount,
                Filter = FilterModel.AmountFromToFilterSectionModel,
                Currencies = GetCurrencies(),
                AreCurrenciesVisible = true
            };

            // The title comes from an overridable method, which by default returns the customer
            // title.
            BusinessPartnerSearchedTextFilterSectionViewModel = new SearchedTextFilterSectionViewModel
            {
                FilterTitle = GetBusinessPartnerSearchedTextFilterTitle(),
                Filter = FilterModel.BusinessPartnerSearchedTextFilterSectionModel
            };

            SynchronizationStatusFilterSectionViewModel = new SynchronizationStatusFilterSectionViewModel
            {
                FilterTitle = SharedStrings.SynchronizationStatus,
                Filter = FilterModel.SynchronizationStatusFilterSectionModel
            };

            // Centers and Activities are filled once here; a reload does not refetch them and only
            // resets the selection to their first entries.
            DocumentCenterAndActivityFilterSectionViewModel = new DocumentCenterAndActivityFilterSectionViewModel
            {
                FilterTitle = SharedStrings.OtherOptions,
                Filter = FilterModel.DocumentCenterAndActivityFilterSectionModel,
                Centers = GetCenters(),
                Activities = GetActivities()
            };

            TextFromToFilterSectionViewModel = new TextFromToFilterSectionViewModel
            {
                FilterTitle = SharedStrings.DocDocumentNumber,
                Filter = FilterModel.DocumentNumberFromToFilterSectionModel
            };

            // The summary gets a reference back to this view model, so it can reach FilterModel
            // and the public RecomputeSummary.
            DocumentFilterSummaryViewModel = new DocumentFilterSummaryViewModel<TDocumentFilterSummaryModel>
            {
                DocumentAgendaFilterViewModel = this
            };
        }

        /// <summary>
        /// Získá titulek datového modelu obchodního partnera
        /// </summary>
        /// <returns></returns>
        protected virtual string GetBusinessPartnerSearchedTextFilterTitle()
        {
            return SharedStrings.BusinessPartnerActivityCustomerTitle;
        }
        /// <summary>
        /// Získá titulek <see cref="IssuedDateFromToFilterSectionViewModel"/>
        /// </summary>
        /// <returns></returns>
        protected virtual string GetIssuedDateFromToFilterSectionTitle()
        {
            return SharedStrings.DocHeaderDate;
        }
        /// <summary>
        /// Nastaví model <see cref="FilterViewModelBase{TFilterModel}.FilterModel"/>
        /// </summary>
        protected override void ReloadFilterSectionViewModelFilterStates()
        {
            AmountFromToFilterSectionViewModel.Filter = FilterModel.AmountFromToFilterSectionModel;
            // FirstOrDefault resets the selection to the first list entry, or to null when the
            // list is empty; center and activity below are reset the same way.
            AmountFromToFilterSectionViewModel.SelectedCurrency = AmountFromToFilterSectionViewModel.Currencies.FirstOrDefault();
            BusinessPartnerSearchedTextFilterSectionViewModel.Filter = FilterModel.BusinessPartnerSearchedTextFilterSectionModel;
            IssuedDateFromToFilterSectionViewModel.Filter = FilterModel.IssueDateFromToFilterSectionModel;
            SynchronizationStatusFilterSectionViewModel.Filter = FilterModel.SynchronizationStatusFilterSectionModel;
            DocumentCenterAndActivityFilterSectionViewModel.Filter = FilterModel.DocumentCenterAndActivityFilterSectionModel;
            DocumentCenterAndActivityFilterSectionViewModel.SelectedCenter = DocumentCenterAndActivityFilterSectionViewModel.Centers.FirstOrDefault();
            DocumentCenterAndActivityFilterSectionViewModel.SelectedActivity = DocumentCenterAndActivityFilterSectionViewModel.Activities.FirstOrDefault();
            TextFromToFilterSectionViewModel.Filter = FilterModel.DocumentNumberFromToFilterSectionModel;
        }
        /// <summary>
        /// Zkotroluje filter
        /// </summary>
        /// <param name="filterModel">Filter model</param>
        /// <returns></returns>
        protected override CommonOperationResult CheckFilter(TDocumentFilterModel filterModel)
        {
            // All three flags false means nothing could match, so an error is returned and the
            // base check is skipped; for example IsSynchronized=false, NotSynchronized=false,
            // Paused=false fails, while any single true flag lets the base check run.
            if (!filterModel.SynchronizationStatusFilterSectionModel.IsSynchronized
                && !filterModel.SynchronizationStatusFilterSectionModel.NotSynchronized
                && !filterModel.SynchronizationStatusFilterSectionModel.Paused)
            {
                return CommonOperationResult.Error(SharedStrings.SelectAtLeastOneSyncState);
            }

            return base.CheckFilter(filterModel);
        }

        /// <summary>
        /// Získá seznam typů plateb
        /// </summary>
        /// <returns></returns>
        protected List<PaymentType> GetPaymentTypes()
        {
            // The service is called with a null argument, and the returned list is changed in
            // place, so it must be mutable.
            var result = DocumentViewModelService.GetPaymentTypes(null);
            // The "not selected" entry has an empty Guid and goes to index 0, so it is the first
            // choice in the payment-type list.
            result.Insert(0, new PaymentType { Guid = System.Guid.Empty, Name = SharedStrings.NotSelected });
            return result;
        }
        /// <summary>
        /// Vypočítat summary pro kartu filtru
        /// </summary>
        /// <param name="token">Token</param>
        /// <returns></returns>
        public async Task RecomputeSummary(CancellationToken token)
        {
            // The setters below write into DocumentFilterSummary, so nothing is computed until the
            // summary view model and its summary object both exist.
            if (DocumentFilterSummaryViewModel?.DocumentFilterSummary != null)
            {
                // The totals are computed for the current FilterModel and can be cancelled through
                // the token; on failure the message is shown and the earlier totals stay as they
                // were.
                var result = await DocumentService.ComputeDocumentSummaryForFilter(FilterModel, token);
                if (result.IsOk)
                {
                    SetDocumentAgendaFilterModel(result.Value);
                }
                else
                {
                    await UserInteractionService.ShowAlertAsync(result.Message);
                }
            }
        }

        /// <summary>
        /// Nastaví model pro filtr <see cref="DocumentAgendaFilterModel"/>
        /// </summary>
        /// <param name="summaryResultModel">Model s výsledky pro souhrn</param>
        protected virtual void SetDocumentAgendaFilterModel(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // Home-currency totals are always set; foreign totals only when a currency is chosen
            // and it is not the home currency, so a null CurrencyGuid or one equal to the home
            // currency's Guid clears ForeignCurrency instead.
            SetHomeCurrencyPropertiesToSummary(summaryResultModel);

            if (AmountFromToFilterSectionViewModel.Filter.CurrencyGuid != null 
                && AmountFromToFilterSectionViewModel.Filter.CurrencyGuid != App.Session.HomeCurrency.Guid)
            {
                SetForeignCurrencyPropertiesToSummary(summaryResultModel);
            }
            else
            { 
                DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignCurrency = null;
            }
        }
        /// <summary>
        /// Nastaví domácí měnu summary
        /// </summary>
        /// <param name="summaryResultModel">Model s výsledky pro souhrn</param>
        protected virtual void SetHomeCurrencyPropertiesToSummary(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // Totals add up every returned row; LINQ Sum over an empty collection gives zero, so a
            // filter matching no documents shows zero totals.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalPrice = summaryResultModel.Sum(x => x.TotalPrice);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.TotalVat = summaryResultModel.Sum(x => x.TotalVat);
        }
        /// <summary>
        /// Nastaví cizí měnu summary
        /// </summary>
        /// <param name="summaryResultModel">Model s výsledky pro souhrn</param>
        protected virtual void SetForeignCurrencyPropertiesToSummary(IReadOnlyCollection<SummaryResultModel> summaryResultModel)
        {
            // The foreign currency shown is the session currency whose Guid matches the filter's
            // CurrencyGuid, and the foreign totals add up the foreign-currency columns of every
            // row.
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignCurrency =
                App.Session.Currencies.Find(x => x.Guid == AmountFromToFilterSectionViewModel.Filter.CurrencyGuid);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalPrice = summaryResultModel.Sum(x => x.TotalPriceInForeignCurrency);
            DocumentFilterSummaryViewModel.DocumentFilterSummary.ForeignTotalVat = summaryResultModel.Sum(x => x.TotalPriceVatInForeignCurrency);
        }
        /// <summary>
        /// Před uložením
        /// </summary>
        protected override void BeforeSave()
        {
            // The summary's tokens are disposed before the base save runs; the null-conditional
            // covers the case where no summary view model has been created.
            DocumentFilterSummaryViewModel?.DisposeTokens();

            base.BeforeSave();
        }
    }
}
