/*
 * Builds the document template list: it loads one page of templates matching the search keyword,
 * then turns each template into an issued invoice and recalculates it to get a total price. It
 * also looks up the business partners linked to each template to fill the second and third text
 * rows of a grid row. The record list is updated first, then currency symbols are filled in from a
 * cached session lookup, and finally the grid row collection is either replaced or extended.
 * Selecting a row opens the template detail.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.EntityService.Services.DocumentTemplates;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.SectionModels.SearchFilterSections;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.DocumentTemplateGeneratorServices;
using Pohoda.Core.View;
using Pohoda.Core.ViewModels.DocumentTemplates.GridRows;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateListViewModel : SyncableRecordListViewModelBase<DocumentTemplate, NavigationParentItemDetail>
    {
        private BusinessPartnerService _businessPartnerService;
        private DocumentTemplateBusinessPartnerService _documentTemplateBusinessPartnerService;
        private DocumentTemplateItemService _documentTemplateItemService;

        public override string Title => SharedStrings.DocumentTemplateAgendaTitle;

        private Dictionary<Guid, string> _currencySymbolByGuidDictionary;

        /// <summary>
        /// These service properties resolve their service from the IoC container on first access
        /// and reuse it afterwards.
        /// </summary>
        private BusinessPartnerService BusinessPartnerService
            => _businessPartnerService ??= Mvx.IoCProvider.Resolve<BusinessPartnerService>();

        private DocumentTemplateBusinessPartnerService DocumentTemplateBusinessPartnerService
            => _documentTemplateBusinessPartnerService ??= Mvx.IoCProvider.Resolve<DocumentTemplateBusinessPartnerService>();

        private DocumentTemplateItemService DocumentTemplateItemService
            => _documentTemplateItemService ??= Mvx.IoCProvider.Resolve<DocumentTemplateItemService>();

        /// <summary>
        /// Built once on first access from the session currencies and never rebuilt, so later
        /// changes to the session currencies are not reflected; ToDictionary throws if two
        /// currencies share a Guid.
        /// </summary>
        private Dictionary<Guid, string> CurrencySymbolByGuidDictionary
            => _currencySymbolByGuidDictionary ??= App.Session.Currencies.ToDictionary(c => c.Guid, c => c.GetSymbolOrCode());

        private MvxObservableCollection<DocumentTemplateGridRowViewModel> _documentTemplateGridRowViewModels;
        public MvxObservableCollection<DocumentTemplateGridRowViewModel> DocumentTemplateGridRowViewModels
        {
            // The getter creates an empty collection when none exists, so bindings never receive
            // null.
            get => _documentTemplateGridRowViewModels ??= new MvxObservableCollection<DocumentTemplateGridRowViewModel>();
            set
            {
                // Returning early on the same instance avoids raising a change notification for
                // nothing.
                if (_documentTemplateGridRowViewModels == value)
                {
                    return;
                }

                _documentTemplateGridRowViewModels = value;
                RaisePropertyChanged(() => DocumentTemplateGridRowViewModels);
            }
        }

        private DocumentTemplateListSectionInfoProvider _listSectionInfoProvider;
        public DocumentTemplateListSectionInfoProvider ListSectionInfoProvider
            => _listSectionInfoProvider ??= new DocumentTemplateListSectionInfoProvider();

        /// <summary>
        /// A new command is created on each access; a null item is ignored and does not navigate.
        /// </summary>
        public override global::System.Windows.Input.ICommand ItemSelected => new MvxAsyncCommand<DocumentTemplateGridRowViewModel>(async item =>
        {
            if (item == null)
            {
                return;
            }

            await NavigateToAsync<DocumentTemplateViewModel>(new NavigationParentItemDetail { Guid = item.Data.Guid });
        });
        protected override async Task LoadListAsync(int skip, CancellationToken cancellationToken)
        {
            // The paging offset is Skip times Take, while the skip parameter only decides below
            // whether rows replace or extend the grid.
            var agendaFilter = new DocumentTemplateAgendaFilterModel()
            {
                SearchedTextFilterSectionModel = new SearchedTextFilterSectionModel()
                {
                    IsActive = true,
                    SearchedText = NormalizedKeyword
                },
                PagingInfo = new PagingInfo
                {
                    SkipCount = Skip * Take,
                    TakeCount = Take,
                }
            };

            var documentTemplateService = Mvx.IoCProvider.Resolve<DocumentTemplateService>();
            var documentTemplates = await documentTemplateService.LoadGridDataAsync(agendaFilter, cancellationToken);

            var gridRowViewModels = new List<DocumentTemplateGridRowViewModel>();

            foreach (var template in documentTemplates)
            {
                // Items are attached to the template before it is turned into a document below.
                template.Items = await DocumentTemplateItemService.GetDocumentTemplateItemsAsync(template.Guid, cancellationToken);

                var service = Mvx.IoCProvider.Resolve<IDocumentTemplateGeneratorService<IssuedInvoice>>();
                // Only the first element of the returned tuple, the document, is used.
                var document = (await service.InstantiateDocumentFromTemplate(template)).Item1;
                // The recalculation fills the document totals that are read for TotalPrice below.
                DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<IssuedInvoice, IssuedInvoiceItem>(document).RecalculateDocumentItemsAndRecapitulation(document);

                var documentTemplateBusinessPartners = await DocumentTemplateBusinessPartnerService
                    .GetDocumentTemplateBusinessPartnersByDocumentTemplateGuidAsync(template.Guid, cancellationToken);

                BusinessPartner businessPartner = null;
                // Only the first linked partner is loaded; the others only count towards the third
                // row text.
                if (documentTemplateBusinessPartners.Count > 0)
                {
                    businessPartner = await BusinessPartnerService.GetEntityAsync(documentTemplateBusinessPartners.First().BusinessPartnerGuid,
                        cancellationToken);
                }

                var businessPartnersCount = documentTemplateBusinessPartners.Count;
                // With zero partners both rows are empty; with one, its name goes to ThirdRow;
                // with three, SecondRow shows the first name and ThirdRow is formatted with 2.
                var hasMoreBpThanOne = businessPartnersCount > 1;
                gridRowViewModels.Add(new DocumentTemplateGridRowViewModel(template)
                {
                    SecondRow = hasMoreBpThanOne ? (businessPartner?.CompanyNameOrName ?? string.Empty) : string.Empty,
                    ThirdRow = hasMoreBpThanOne ? 
                            GetThirdRowText(businessPartnersCount - 1) : 
                            (businessPartner?.CompanyNameOrName ?? string.Empty),
                    TotalPrice = document.IsDocumentInForeignCurrency
                        ? document.TotalPriceInForeignCurrency
                        : document.TotalPriceWithVAT,
                });
            }

            // Records are updated before the rows, and symbols are set on the row data before the
            // rows are published.
            UpdateRecordListWithLoadedRecords(skip, documentTemplates);
            LoadCurrencySymbol(gridRowViewModels);
            UpdateGridRowViewModelListWithLoadedRecords(skip, gridRowViewModels);
        }

        private void UpdateGridRowViewModelListWithLoadedRecords(int skip,
            IEnumerable<DocumentTemplateGridRowViewModel> loadedRecords)
        {
            // The first page (skip 0) or a missing Items list replaces the whole collection; later
            // pages append only when they returned rows.
            if (Items is null || skip == 0)
            {
                DocumentTemplateGridRowViewModels = new MvxObservableCollection<DocumentTemplateGridRowViewModel>(loadedRecords);
                return;
            }

            if (loadedRecords.Count() > 0)
            {
                DocumentTemplateGridRowViewModels.AddRange(loadedRecords);
            }
        }

        private string GetThirdRowText(int businessPartnersCount)
        {
            // The argument is the count of partners beyond the first, so 4 partners give 3 and use
            // the first string, while 6 partners give 5 and use the second.
            return string.Format(businessPartnersCount < 5
                    ? SharedStrings.DocumentTemplateMoreThanOneLessThanFiveBusinessPartners
                    : SharedStrings.DocumentTemplateMoreThanFiveBusinessPartners, businessPartnersCount);
        }

        private void LoadCurrencySymbol(IEnumerable<DocumentTemplateGridRowViewModel> gridRowViewModels)
        {
            // A currency missing from the lookup gives null, and a blank symbol is skipped, so the
            // row keeps its existing CurrencySymbol.
            foreach (var row in gridRowViewModels)
            {
                var currencySymbol =
                    CurrencySymbolByGuidDictionary.GetValueOrDefault(row.Data.CurrencyGuid);

                if (!currencySymbol.IsNullOrWhiteSpace())
                {
                    row.Data.CurrencySymbol = currencySymbol;
                }
            }
        }

        protected override bool CheckItemOrderChange(DocumentTemplate oldItem, DocumentTemplate newItem)
        {
            // Only a name change counts as an order change.
            return !oldItem.DocumentTemplateName.Equals(newItem.DocumentTemplateName);
        }

    }
}
