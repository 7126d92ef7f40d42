/*
 * Drives a read-only detail screen for one document template, split into six child view models.
 * LoadChildrenViewModels creates the children, and this parent forwards parent and data changes
 * and disposal to each of them. LoadDataAsync fetches the template with its children through a
 * lazily resolved service, hooks its PropertyChanged and validates it in edit mode. It then has
 * each child load extra data in turn and recalculates prices. Recalculation builds an issued
 * invoice from the template, runs the invoice calculation service on it, copies the computed item
 * prices back onto the template items and sets TotalPrice from the invoice total.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.EntityService.Services.DocumentTemplates;
using Pohoda.Core.Extensions;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.DocumentTemplateGeneratorServices;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Extensions;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateViewModel : TabbedParentViewModel<DocumentTemplate, NavigationParentItemDetail>
    {
		/// <summary>
		/// Cache for the DocumentTemplateService property; null until that property is first read.
		/// </summary>
		private DocumentTemplateService documentTemplateService;

		/// <summary>
		/// Cached title: while null, Title derives it from Data; UpdateViewTitle overwrites it
		/// directly.
		/// </summary>
		private string title;

		private decimal totalPrice;

        public DocumentTemplateHeaderChildViewModel HeaderViewModel { get; protected set; }
        public DocumentTemplatePaymentChildViewModel PaymentViewModel { get; protected set; }
        public DocumentTemplateDetailChildViewModel DetailViewModel { get; protected set; }
        public DocumentTemplateItemListChildViewModel ItemListViewModel { get; protected set; }
        public DocumentTemplateBusinessPartnerListChildViewModel BusinessPartnerListViewModel { get; protected set; }
        public DocumentTemplateNoteChildViewModel NoteViewModel { get; protected set; }

        /// <summary>
        /// Yields the six children in a fixed order; each is null until LoadChildrenViewModels has
        /// run.
        /// </summary>
        public IEnumerable<IChildViewModel> ChildViewModels
        {
            get
            {
                yield return this.HeaderViewModel;
                yield return this.PaymentViewModel;
                yield return this.DetailViewModel;
                yield return this.ItemListViewModel;
                yield return this.BusinessPartnerListViewModel;
                yield return this.NoteViewModel;
            }
        }

		/// <summary>
		/// Resolved from the MvvmCross IoC container on first access, then reused.
		/// </summary>
		protected DocumentTemplateService DocumentTemplateService => documentTemplateService ?? (documentTemplateService = Mvx.IoCProvider.Resolve<DocumentTemplateService>());

        /// <summary>
        /// Once cached, later changes to Data.DocumentTemplateName do not show until
        /// UpdateViewTitle is called. With Data null the cached value is an empty string, which is
        /// non-null, so it is not derived again.
        /// </summary>
        public override string Title => title ?? (title = (Data?.DocumentTemplateName ?? string.Empty));

        public override bool IsEditable => false;

        /// <summary>
        /// IsEditable is fixed to false here, so this stays false unless a subclass overrides one
        /// of them.
        /// </summary>
        public virtual bool IsForeignCurrencyEditable => IsEditable && IsInEditMode;

        public virtual bool CanEditDocumentItemSignificantData => IsInEditMode;

        public decimal TotalPrice
        {
            get => totalPrice;
            set
            {
                // Skips the change notification when the value is unchanged.
                if (EqualityComparer<decimal>.Default.Equals(totalPrice, value))
                {
                    return;
                }
                totalPrice = value;
                RaisePropertyChanged(() => TotalPrice);
            }
        }

        protected override void LoadChildrenViewModels()
        {
            this.HeaderViewModel = new DocumentTemplateHeaderChildViewModel();
            this.PaymentViewModel = new DocumentTemplatePaymentChildViewModel();
            this.DetailViewModel = new DocumentTemplateDetailChildViewModel();
            this.ItemListViewModel = new DocumentTemplateItemListChildViewModel();
            this.BusinessPartnerListViewModel = new DocumentTemplateBusinessPartnerListChildViewModel();
            this.NoteViewModel = new DocumentTemplateNoteChildViewModel();
        }

        /// <summary>
        /// Fire-and-forget entry point for callers that cannot await; it only awaits the
        /// Task-returning version.
        /// </summary>
        public async void RecalculateDocumentTemplateItemsAndRecapitulation()
        {
            await RecalculateDocumentTemplateItemsAndRecapitulationAsync();
        }

        public async Task RecalculateDocumentTemplateItemsAndRecapitulationAsync()
        {
            if (Data == null)
            {
                return;
            }

            (IssuedInvoice document, Dictionary<Guid, Guid> originalAndInstantiatedItemsGuidMapper) = await Mvx.IoCProvider.Resolve<IDocumentTemplateGeneratorService<IssuedInvoice>>().InstantiateDocumentFromTemplate(Data);
            // The generator returns the instantiated invoice plus a map from template item guid
            // (key) to invoice item guid (value). The invoice's calculation service then
            // recomputes its item prices and recapitulation in place.
            DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<IssuedInvoice, IssuedInvoiceItem>(document)
                                                      .RecalculateDocumentItemsAndRecapitulation(document);

            // For each mapped pair, the template item is found by the key and the invoice item by
            // the value, and six price fields are copied back. Both Find results are used
            // directly, so every guid in the map must exist in its list.
            originalAndInstantiatedItemsGuidMapper.ForEach(pair =>
            {
                DocumentTemplateItem documentTemplateTemplateItem = Data.Items.Find(x => x.Guid == pair.Key);
                IssuedInvoiceItem itemFromDocument = document.Items.Find(x => x.Guid == pair.Value);

                documentTemplateTemplateItem.UnitPrice = itemFromDocument.UnitPrice;
                documentTemplateTemplateItem.Price = itemFromDocument.Price;
                documentTemplateTemplateItem.PriceVat = itemFromDocument.PriceVAT;
                documentTemplateTemplateItem.UnitPriceInForeignCurrency = itemFromDocument.UnitPriceInForeignCurrency;
                documentTemplateTemplateItem.PriceInForeignCurrency = itemFromDocument.PriceInForeignCurrency;
                documentTemplateTemplateItem.PriceVatInForeignCurrency = itemFromDocument.PriceVatInForeignCurrency;
            });

            // Uses the foreign-currency total when the invoice is in foreign currency, otherwise
            // the total with VAT.
            TotalPrice = document.IsDocumentInForeignCurrency ? document.TotalPriceInForeignCurrency : document.TotalPriceWithVAT;
        }

        protected override async Task CreateNewEntityAsync()
        {
            // A new entity only needs the item list's selling price initialised; nothing is
            // fetched.
            await ItemListViewModel.InitSellingPriceAsync();
        }

        protected override async Task LoadDataAsync(CancellationToken token)
        {
            // When restored from a bundle, Data is already set, so the fetch is skipped.
            if (!IsRestoredFromBundle)
            {
                Data = await DocumentTemplateService.GetEntityWithChildrenAsync(GetEntityGuidToLoad(), token);
            }
            // Cancellation is checked after the fetch and before any child or calculation work.
            token.ThrowIfCancellationRequested();

            if (Data != null)
            {
                await ItemListViewModel.InitSellingPriceAsync();

                // Removing the handler before adding it keeps exactly one subscription if
                // LoadDataAsync runs again on the same Data.
                Data.PropertyChanged -= Data_PropertyChanged;
                Data.PropertyChanged += Data_PropertyChanged;

                NotifyHideKeyboard();

                if (IsInEditMode)
                {
                    var results = new List<ValidationResult>();
                    // Validates all properties. On failure, Errors is replaced with the new
                    // results; on success, existing Errors are left untouched.
                    if (!Validator.TryValidateObject(Data, new ValidationContext(Data), results, true))
                    {
                        Errors.Clear();
                        AttachErrors(results);
                    }
                }

                // Children load one after another, each awaited, before prices are recalculated.
                await LoadAdditionalChildViewModelData();

                await RecalculateDocumentTemplateItemsAndRecapitulationAsync();

                // Replaces the cached title with the loaded template name and notifies Title.
                UpdateViewTitle(Data.DocumentTemplateName);

                UpdateCurrencySymbol();
            }
            
        }

        protected async Task LoadAdditionalChildViewModelData()
        {
            foreach (IChildViewModel childViewModel in ChildViewModels)
            {
                await childViewModel.LoadAdditionalData();
            }
        }

        public void UpdateViewTitle(string newTitle)
        {
            title = newTitle;
            RaisePropertyChanged(() => Title);
        }

        private void UpdateCurrencySymbol()
        {
            // With no session currencies loaded, the symbol is left as it is.
            if (App.Session.Currencies.Count == 0)
                return;

            // The Find result is used directly, so Data.CurrencyGuid must match a session currency
            // whenever the list is non-empty.
            Data.CurrencySymbol = App.Session.Currencies.Find(x => x.Guid == Data.CurrencyGuid).GetSymbolOrCode();
        }

        protected override void NotifyChildren(ParentDataObjectChanged message)
        {
            // Each child receives the message in the same fixed order as ChildViewModels.
            HeaderViewModel.HandleParentChange(message);
            PaymentViewModel.HandleParentChange(message);
            DetailViewModel.HandleParentChange(message);
            ItemListViewModel.HandleParentChange(message);
            BusinessPartnerListViewModel.HandleParentChange(message);
            NoteViewModel.HandleParentChange(message);
        }

        protected override void NotifyChildrenDataProperty(ParentDataChanged message)
        {
            HeaderViewModel.HandleDataChange(message);
            PaymentViewModel.HandleDataChange(message);
            DetailViewModel.HandleDataChange(message);
            ItemListViewModel.HandleDataChange(message);
            BusinessPartnerListViewModel.HandleDataChange(message);
            NoteViewModel.HandleDataChange(message);
        }

        protected override void OnDisposed()
        {
            // Children are disposed before the base class cleans up.
            HeaderViewModel.Dispose();
            PaymentViewModel.Dispose();
            DetailViewModel.Dispose();
            ItemListViewModel.Dispose();
            BusinessPartnerListViewModel.Dispose();
            NoteViewModel.Dispose();
            base.OnDisposed();
        }
    }
}
