/*
 * Drives the screen for a single document with items. It loads an existing document or creates a
 * new one, picks its numerical series (from local storage first, then from the API with retries
 * the user confirms), and forwards property and data changes to six child view models. It saves
 * new or edited documents either online through the sync manager or offline into local storage.
 * Items arrive through messenger messages from the item-template and item pickers; matching lines
 * can be merged and complet or suite children expanded. Template and registration-number
 * quantities transferred since edit mode began are tracked against a baseline taken when editing
 * starts.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Plugin.Connectivity;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Api.NumericalSeries.Clients;
using Pohoda.Core.Caches;
using Pohoda.Core.Constants;
using Pohoda.Core.DataFactory;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataTypes;
using Pohoda.Core.DataTypes.Results;
using Pohoda.Core.EntityService;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Messenger;
using Pohoda.Core.Services;
using Pohoda.Core.Services.Calculations;
using Pohoda.Core.Services.Calculations.CalculationProviders;
using Pohoda.Core.Services.Calculations.DocumentItems;
using Pohoda.Core.Services.Calculations.Documents;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.TransferServices;
using Pohoda.Core.Services.ViewModelServices;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Exceptions;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Pohoda.Core.Services.AgendaTypeResolver;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Documents.InitParameters;

namespace Pohoda.Core.ViewModels.Documents
{
	/// <summary>
	/// TDocumentViewModel refers back to the concrete subclass, so child view models can be typed
	/// against the exact parent. TDocumentFactory needs a parameterless constructor because a fresh
	/// factory is created wherever instantiation, insertion, numbering or default payment types are
	/// needed.
	/// </summary>
	public abstract class DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
		: TabbedParentViewModel<TDocument, NavigationParentItemDetail>, IDocumentViewModel
		where TDocument : Document<TDocumentItem>, new()
		where TDocumentItem : DocumentItem, new()
		where TDocumentViewModel : DocumentViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel>
		where TNumericalSeries : NumericalSeriesBase, new()
		where TDocumentFactory : DocumentFactory<TDocument, TDocumentItem>, new()
		where TDocumentItemViewModel : DocumentItemViewModelBase<TDocument, TDocumentItem, TDocumentFactory>
	{
		/// <summary>
		/// Each subscription token stays null until SubscribeMessageHandlers assigns it, and is
		/// reset to null on unsubscribe, so repeated subscribe calls do not register a handler
		/// twice.
		/// </summary>
		protected MvxSubscriptionToken onItemTemplatesTransferredTokenSubscriptionToken;
		protected MvxSubscriptionToken onListItemBusinessPartnerMessageSubscriptionToken;
		protected MvxSubscriptionToken onItemChangedSubscriptionToken;
		private MvxSubscriptionToken onForceOnlineSaveSubscriptionToken;
		protected MvxSubscriptionToken OnDocumentDeliverySubscriptionToken;
		/// <summary>
		/// Each token source follows the same pattern: cancel the previous source, then create a
		/// new one, so an older load that is still running is abandoned in favour of the latest
		/// request.
		/// </summary>
		protected CancellationTokenSource _businessPartnerTokenSource;
		protected CancellationTokenSource CheckLiquidationTokenSource;
		public CancellationTokenSource NumericalSerieTokenSource;
		/// <summary>
		/// Series and number the document had when it was loaded or last saved. SaveUpdatedDocument
		/// compares against them to detect a series change, and LoadNumericalSerie uses them to
		/// restore the original number when the user returns to the same series.
		/// </summary>
		protected TNumericalSeries defaultNumericalSerie;
		protected string defaultDocumentNumber;

		/// <summary>
		/// Per-template quantity totals captured in OnAfterEditModeTurnedOn; picker and cache
		/// differences are measured against this baseline.
		/// </summary>
		private List<TransferredItemTemplateInfo> originalTransferredItemTemplateQuantities = new List<TransferredItemTemplateInfo>();

		/// <summary>
		/// Starts true. It is set false only while a missing series is fetched from the API during
		/// load, which makes IsEditable return false until the fetch finishes.
		/// </summary>
		protected bool isNumericalSeriesLoaded = true;

		public DocumentHeaderChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> HeaderViewModel { get; protected set; }

		public DocumentPaymentChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> PaymentViewModel { get; protected set; }

		public DocumentDetailViewChildModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> DetailViewModel { get; protected set; }

		public DocumentItemListChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> ItemsViewModel { get; protected set; }

		public DocumentVatChildViewModelBase<TDocument, TDocumentItem, TDocumentViewModel, TNumericalSeries, TDocumentFactory, TDocumentItemViewModel> VatViewModel { get; protected set; }

		public NoteChildViewModelBase<TDocumentViewModel> NoteViewModel { get; protected set; }

		/// <summary>
		/// Date passed to item view models to pick valid VAT rates; subclasses may use a date other
		/// than the document date.
		/// </summary>
		public virtual DateTime DocumentVatRateValidityDate => Data.Date;

		public virtual bool IsReceivedOrderFieldVisible => false;

		public virtual bool IsIssueSlipStatusVisible => false;

		public virtual bool IsIssuedOfferStatusVisible => false;

		/// <summary>
		/// Set by SetDefaultValues whenever it clears a value that came from the business partner.
		/// </summary>
		public bool DidDocumentDataChange { get; set; }

		/// <summary>
		/// Changes to IsInEditMode and IsEditable re-raise this in OnPropertyChanged, which in turn
		/// re-raises IsExchangeRateEditable.
		/// </summary>
		public virtual bool IsForeignCurrencyEditable => IsEditable && IsInEditMode;

		public virtual bool IsExchangeRateEditable => IsForeignCurrencyEditable;

		public bool IsExchangeRateFixed { get; set; }

		public bool FromPicker { get; set; }

		/// <summary>
		/// The series currently chosen for the document. It can differ from DefaultNumericalSerie
		/// after the user changes date, cash register or series, and it is set to default whenever
		/// an API series fetch fails.
		/// </summary>
		public TNumericalSeries ActualNumericalSerie { get; set; }

		public TNumericalSeries DefaultNumericalSerie => defaultNumericalSerie;

		public string DefaultDocumentNumber => defaultDocumentNumber;

		private bool _isCloneAble;

		/// <summary>
		/// Raises PropertyChanged on every set, even when the value does not change.
		/// </summary>
		public bool IsCloneAble
		{
			get => _isCloneAble;
			set
			{
				_isCloneAble = value;
				RaisePropertyChanged(nameof(IsCloneAble));
			}
		}

		public virtual bool IsDocumentFinished => false;

		/// <summary>
		/// Non-generic access for callers that only know IDocumentViewModel. Any value that is not
		/// a TDocument, null included, throws instead of being assigned.
		/// </summary>
		IDocument IDocumentViewModel.Data
		{
			get => Data;
			set
			{
				if (!(value is TDocument document))
				{
					throw new Exception("Unsupported entity type");
				}

				Data = document;
			}
		}

		/// <summary>
		/// PaymentViewModel is not yielded, so LoadAdditionalChildViewModelData does not call
		/// LoadAdditionalData on it.
		/// </summary>
		public virtual IEnumerable<IChildViewModel> ChildViewModels
		{
			get
			{
				yield return HeaderViewModel;
				yield return DetailViewModel;
				yield return ItemsViewModel;
				yield return VatViewModel;
				yield return NoteViewModel;
			}
		}

		protected override bool IsCurrentStatePersistingRequired => true;

		/// <summary>
		/// The agenda type is resolved from the concrete view model type each time the property is
		/// read.
		/// </summary>
		protected sealed override AgendaTypeEnum CurrentApplicationPositionId => Mvx.IoCProvider.Resolve<IAgendaTypeResolver>().GetAgendaTypeByDetailViewModel(typeof(TDocumentViewModel));

		private IDocumentService<TDocument> documentService;
		/// <summary>
		/// Resolved from the IoC container on first use and cached in the field afterwards.
		/// </summary>
		public IDocumentService<TDocument> DocumentService => documentService ?? (documentService = Mvx.IoCProvider.Resolve<IDocumentService<TDocument>>());

		private IDocumentViewModelService<TDocument> documentViewModelService;
		protected IDocumentViewModelService<TDocument> DocumentViewModelService => documentViewModelService ?? (documentViewModelService = Mvx.IoCProvider.Resolve<IDocumentViewModelService<TDocument>>());

		/// <summary>
		/// Base value is always false and the setter ignores writes; subclasses that track missing
		/// bank details override both.
		/// </summary>
		public virtual bool IsMissingIbanIconVisible
		{
			get => false;
			set { }
		}

		public bool IsVatViewModelAllowed { get; set; }

		public bool IsRecapitulationCalculationSuppressed { get; set; }

		/// <summary>
		/// True only while CreateNewEntityAsync applies a document taken from
		/// NavigationStaticCache; a finally block resets it even if that step throws.
		/// </summary>
		protected bool IsBeingInitializedFromCache { get; private set; }

		/// <summary>
		/// Clears the shared registration-number quantity cache so values computed for an earlier
		/// document do not carry over. IsVatViewModelAllowed is computed here, before Data is
		/// loaded, so for non-VAT payers it is false at this point.
		/// </summary>
		public override void Prepare(NavigationParentItemDetail parameters)
		{
			base.Prepare(parameters);
			Mvx.IoCProvider.Resolve<RegistrationNumberTransferredItemQuantityCache>().Cache = null;
			IsVatViewModelAllowed = CheckIfIsVatViewModelAllowed();
		}

		/// <summary>
		/// Child view models are disposed before the base class so they can still reach parent
		/// state while releasing their own resources.
		/// </summary>
		protected override void OnDisposed()
		{
			HeaderViewModel?.Dispose();
			PaymentViewModel?.Dispose();
			DetailViewModel?.Dispose();
			ItemsViewModel?.Dispose();
			VatViewModel?.Dispose();
			NoteViewModel?.Dispose();

			base.OnDisposed();
		}

		/// <summary>
		/// Forwards each change to the header, payment, detail and note children, then raises
		/// dependent properties. HeaderViewModel, DetailViewModel, NoteViewModel and ItemsViewModel
		/// are used without a null check, so they must exist before any property change is raised.
		/// </summary>
		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);

			HeaderViewModel.OnParentViewModelPropertyChanged(args);
			PaymentViewModel?.OnParentViewModelPropertyChanged(args);
			DetailViewModel.OnParentViewModelPropertyChanged(args);
			NoteViewModel.OnParentViewModelPropertyChanged(args);

			// Cascade example: setting IsInEditMode raises IsForeignCurrencyEditable, which
			// re-enters this method and raises IsExchangeRateEditable. Leaving edit mode also
			// discards the saved application-state backup, because there is no longer an unsaved
			// edit to restore.
			if (args.PropertyName == nameof(IsInEditMode))
			{
				RaisePropertyChanged(nameof(IsForeignCurrencyEditable));

				if (!IsInEditMode)
				{
					SettingsProvider.CompanySettings.ClearApplicationStateBackup();
				}
			}
			else if (args.PropertyName.Equals(nameof(IsEditable)))
			{
				RaisePropertyChanged(nameof(IsForeignCurrencyEditable));
			}
			else if (args.PropertyName.Equals(nameof(IsForeignCurrencyEditable)))
			{
				RaisePropertyChanged(nameof(IsExchangeRateEditable));
			}
			else if (args.PropertyName.Equals(nameof(Data)))
			{
				// A replaced Data object may use another currency, so the symbol is resolved again
				// and copied to every item.
				DetermineAndRefreshCurrencySymbol();
			}

			// These three properties feed CanEditDocumentItemSignificantData. The selling-price
			// picker is updated together with it so that exporting, liquidation or leaving edit
			// mode locks the price choice.
			if (args.PropertyName.In(new[] { nameof(IsInEditMode), nameof(HasLiquidation), nameof(Exported) }))
			{
				RaisePropertyChanged(nameof(CanEditDocumentItemSignificantData));
				ItemsViewModel.SellingPricePicker.WithIsEditable(CanEditDocumentItemSignificantData);
			}
		}

		/// <summary>
		/// Reacts to a changed-entity message for the document shown on this screen; messages about
		/// other entities or other document Guids are ignored. Items are renumbered 1..n in list
		/// order before the view model takes the delivered document.
		/// </summary>
		protected async void OnDocumentDelivery(ItemChangedMessage<SyncableEntityBase> message)
		{
			if (!(message?.Item is TDocument document) || document.Guid != Data?.Guid)
			{
				return;
			}

			WasChanged = true;
			for (int i = 0; i < document.Items.Count; i++)
			{
				document.Items[i].Order = i + 1;
			}

			// Data.BusinessPartnerGuid is read before Data is replaced, so
			// UpdateViewModelAfterDocumentDelivery can tell whether the partner changed.
			await UpdateViewModelAfterDocumentDelivery(document, Data.BusinessPartnerGuid);
		}

		/// <summary>
		/// Swaps in the delivered document with the rounding updates switched off, reinitialises
		/// selling prices, and reloads partner-related view state only when the partner Guid
		/// changed to a non-null value. Passing false to SetUpBusinessPartner keeps the delivered
		/// document's own partner fields rather than overwriting them.
		/// </summary>
		private async Task UpdateViewModelAfterDocumentDelivery(TDocument document, Guid? oldBusinessPartnerGuid)
		{
			ExecuteAndSkipDocumentAndVatRoundingUpdate(() => Data = document);
			await ItemsViewModel.InitSellingPriceAsync();
			if (oldBusinessPartnerGuid != Data.BusinessPartnerGuid)
			{
				if (Data.BusinessPartnerGuid.HasValue)
				{
					BusinessPartner result = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(Data.BusinessPartnerGuid.Value);
					await SetUpBusinessPartner(result, false);
				}
			}
			RecalculateDocumentRecapitulation();
		}

		/// <summary>
		/// VAT payers always get the VAT view. Other companies get it only when an item has a
		/// non-zero VAT rate or reverse charge. Null Data or Items give false.
		/// </summary>
		public bool CheckIfIsVatViewModelAllowed()
		{
			if (App.Session.Company.PayerType != PayerTypeEnum.VatPayer)
			{
				return Data?.Items?.Any(i => i.RateVAT != 0 || i.ReverseCharge) == true;
			}
			return true;
		}

		private int _selectedPage;

		public int SelectedPage
		{
			get => _selectedPage;
			set
			{
				// Returning early on an unchanged value avoids a needless PropertyChanged and tab
				// switch.
				if (_selectedPage == value)
				{
					return;
				}
				_selectedPage = value;
				RaisePropertyChanged(nameof(SelectedPage));
			}
		}

		private bool _hasLiquidation;
		public bool HasLiquidation
		{
			get => _hasLiquidation;
			set
			{
				_hasLiquidation = value;
				RaisePropertyChanged(nameof(HasLiquidation));
			}
		}

		private bool hasCashTransactionLiquidation;
		public bool HasCashTransactionLiquidation
		{
			get => hasCashTransactionLiquidation;
			set
			{
				if (hasCashTransactionLiquidation == value)
				{
					return;
				}

				hasCashTransactionLiquidation = value;
				RaisePropertyChanged(nameof(HasCashTransactionLiquidation));
			}
		}

		/// <summary>
		/// Example: in edit mode, not exported, with a liquidation present:
		/// CanEditDocumentItemAnyData is true but this is false, so item notes may change while
		/// prices and quantities may not.
		/// </summary>
		public virtual bool CanEditDocumentItemSignificantData => CanEditDocumentItemAnyData && !HasLiquidation;

		public virtual bool CanEditDocumentItemAnyData => IsInEditMode && !Exported;

		/// <summary>
		/// Base documents have no liquidations; overrides query them and must respect the token,
		/// which LoadDataAsync replaces on every load.
		/// </summary>
		protected virtual Task CheckLiquidation(CancellationToken token)
		{
			HasLiquidation = false;
			return Task.CompletedTask;
		}

		private bool _exported;

		public bool Exported
		{
			get => _exported;
			set
			{
				_exported = value;
				RaisePropertyChanged(nameof(Exported));
			}
		}

		/// <summary>
		/// A document carrying a PhSyncDate is read-only, and so is any document while its
		/// numerical series is still being fetched.
		/// </summary>
		public override bool IsEditable
		{
			get
			{
				if (!base.IsEditable)
				{
					return false;
				}

				return !Data.PhSyncDate.HasValue && isNumericalSeriesLoaded;
			}
		}

		/// <summary>
		/// A change to PhSyncDate changes IsEditable, so the computed property is raised again.
		/// </summary>
		protected override void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.Data_PropertyChanged(sender, e);

			if (e.PropertyName == nameof(Data.PhSyncDate))
			{
				RaisePropertyChanged(nameof(IsEditable));
			}
		}

		/// <summary>
		/// Loads the stored document unless state was restored from a bundle, in which case Data is
		/// already set. It then finds the numerical series, checks export and liquidation state,
		/// and hooks change tracking. Child data is loaded at the end even when no document was
		/// found.
		/// </summary>
		protected override async Task LoadDataAsync(CancellationToken token)
		{
			if (!IsRestoredFromBundle)
			{
				Data = await DocumentService.GetDocumentWithItemsAsync(GetEntityGuidToLoad(), token);
			}

			token.ThrowIfCancellationRequested();

			if (Data != null)
			{
				await DocumentService.ComputeAdditionalDataAfterLoadingAsync(Data, token);

				// Cash transactions number their documents per cash register, so that register's
				// Guid narrows the series lookup; other document types search with null.
				Guid? nsCashRegisterGuid = null;
				if (Data is ICashTransaction cashTransaction)
				{
					nsCashRegisterGuid = cashTransaction.CashRegisterGuid;
				}

				defaultNumericalSerie = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSerieAsync(Data.DocumentType, Data.Date, nsCashRegisterGuid, token);

				// No local series: the screen is made read-only while the API is asked. If the API
				// also returns null, isNumericalSeriesLoaded stays false and the document stays
				// read-only. An exception restores editability but leaves the series null.
				if (defaultNumericalSerie == null)
				{
					try
					{
						isNumericalSeriesLoaded = false;
						await RaisePropertyChanged(nameof(IsEditable));
						defaultNumericalSerie = await LoadNumericalSerieFromApi(token, nsCashRegisterGuid);

						if (defaultNumericalSerie != null)
						{
							isNumericalSeriesLoaded = true;
							await RaisePropertyChanged(nameof(IsEditable));
						}
					}
					catch (Exception)
					{
						isNumericalSeriesLoaded = true;
						await RaisePropertyChanged(nameof(IsEditable));
					}
				}

				// Actual and default start out equal, so a later save sees no series change unless
				// the user picks another one.
				ActualNumericalSerie = defaultNumericalSerie;
				defaultDocumentNumber = Data.DocumentNumber;

				Exported = Data.Exported();
				// A previous liquidation check that is still running is cancelled so its result
				// cannot overwrite this load's HasLiquidation.
				CheckLiquidationTokenSource?.Cancel();
				CheckLiquidationTokenSource = new CancellationTokenSource();
				await CheckLiquidation(CheckLiquidationTokenSource.Token);

				IsCloneAble = Data.IsCloneable;
				IsDeletable = Data.IsDeletable;

				await ItemsViewModel.InitSellingPriceAsync();

				// Removing the handler before adding it keeps it attached exactly once across
				// repeated loads and edit-mode toggles.
				Data.PropertyChanged -= Data_PropertyChanged;
				Data.PropertyChanged += Data_PropertyChanged;

				// Only reached in edit mode, for example on a restored edit session. Existing
				// errors are replaced only when validation fails; a valid document keeps whatever
				// Errors already held.
				if (IsInEditMode)
				{
					List<ValidationResult> results = new List<ValidationResult>();

					if (!Validator.TryValidateObject(Data, new ValidationContext(Data), results, true))
					{
						Errors.Clear();
						AttachErrors(results);
					}
				}

				// A restored screen keeps the tab it had, so the initial tab is chosen only on a
				// fresh load.
				if (!IsRestoredFromBundle)
				{
					HandleInitialTabActivation();
				}
			}

			await LoadAdditionalChildViewModelData();
		}

		/// <summary>
		/// Children are loaded one after another in ChildViewModels order, each awaited before the
		/// next starts.
		/// </summary>
		protected virtual async Task LoadAdditionalChildViewModelData()
		{
			foreach (IChildViewModel viewModel in ChildViewModels)
			{
				await viewModel.LoadAdditionalData();
			}
		}

		/// <summary>
		/// Clears the per-document registration-number cache and the unsaved-state backup so
		/// nothing from this document carries over to the next screen.
		/// </summary>
		public override void OnClosed()
		{
			base.OnClosed();
			Mvx.IoCProvider.Resolve<RegistrationNumberTransferredItemQuantityCache>().Cache = null;
			SettingsProvider.CompanySettings.ClearApplicationStateBackup();
		}

		/// <summary>
		/// Does nothing without Data. A caller may pass a prepared calculation service; otherwise
		/// one is created for the current document. The reason must be set before the calculation
		/// runs because it steers what the service recalculates.
		/// </summary>
		public void RecalculateDocumentItemsAndRecapitulation(IDocumentCalculationService<TDocument,TDocumentItem> documentCalculationService = null, DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified)
		{
			if (Data == null)
			{
				return;
			}

			if (documentCalculationService == null)
			{
				documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Data);
			}
			documentCalculationService.InitializeDocumentCalculationReason(calculationReason);

			documentCalculationService.RecalculateDocumentItemsAndRecapitulation(Data);
		}

		/// <summary>
		/// Recalculates only the document totals, leaving each item's computed values as they are.
		/// </summary>
		public void RecalculateDocumentRecapitulation(DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified)
		{
			if (Data == null)
			{
				return;
			}

			IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Data);
			documentCalculationService.InitializeDocumentCalculationReason(calculationReason);

			documentCalculationService.RecalculateDocumentRecapitulation(Data);
		}

		/// <summary>
		/// Same as RecalculateDocumentRecapitulation, but calls the service's variant that also
		/// updates additional data; item edits from the picker use this one.
		/// </summary>
		public void RecalculateDocumentRecapitulationWithAdditionalData(DocumentCalculationReason calculationReason = DocumentCalculationReason.Unspecified)
		{
			if (Data == null)
			{
				return;
			}

			IDocumentCalculationService<TDocument, TDocumentItem> documentCalculationService = DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument, TDocumentItem>(Data);
			documentCalculationService.InitializeDocumentCalculationReason(calculationReason);

			documentCalculationService.RecalculateDocumentRecapitulationWithAdditionalData(Data);
		}

		/// <summary>
		/// Snapshots the partner-derived fields first so the toast appears only when applying the
		/// partner really changed them. When setBusinessPartnerToDataObject is false the document
		/// keeps its fields and only view state follows the partner. Any exception, including a
		/// null partner, is logged and not rethrown.
		/// </summary>
		public async Task SetUpBusinessPartner(BusinessPartner businessPartner, bool setBusinessPartnerToDataObject)
		{
			try
			{
				Guid? oldGuid = Data.BusinessPartnerGuid;
				DocumentDataTransferredFromBusinessPartner oldDocumentData = CreateDocumentDataTransferredFromBusinessPartner();
				ItemsViewModel.OnBusinessPartnerChanged(businessPartner.SellingPriceType);

				if (setBusinessPartnerToDataObject)
				{
					await LoadBusinessPartnerInfo(businessPartner);
				}

				// Delivery address and detail defaults are reloaded only when the partner Guid
				// actually changes, so re-applying the same partner keeps manual edits.
				if (oldGuid != businessPartner.Guid)
				{
					HeaderViewModel.DeliveryAddressTokenSource?.Cancel();
					HeaderViewModel.DeliveryAddressTokenSource = new CancellationTokenSource();
					await HeaderViewModel.LoadDeliveryAddress(HeaderViewModel.DeliveryAddressTokenSource.Token, true);
					DetailViewModel.LoadAdditionalInfoFromBusinessPartner(businessPartner);
				}

				if (!CheckDocumentDataEquals(oldDocumentData))
				{
					// The toast is queued until the view is visible, so it is not lost when this
					// runs during navigation.
					await RegisterEventForProcessingAfterViewAppeared(() => UserInteractionService.ShowToast(SharedStrings.DocumentChangedByBusinessPartner));
				}

			}
			catch (Exception ex)
			{
				Core.Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.SetUpBusinessPartner"));
			}
		}

		/// <summary>
		/// The document counts as having a delivery address when its delivery company name or
		/// person name is not blank. Due date is recomputed afterwards because the address may
		/// bring a different payment type.
		/// </summary>
		public async Task SetUpDocumentAddress(DocumentAddress documentAddress)
		{
			try
			{
				DocumentService.SetDocumentAddress(Data, documentAddress);
				HeaderViewModel.SetDocumentDeliveryAddress(!string.IsNullOrWhiteSpace(documentAddress.DeliveryAddress.CompanyNameOrName));
				await HeaderViewModel.SetDueDateOnPaymentTypeChangeAsync();
			}
			catch (Exception ex)
			{
				Core.Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.SetUpDocumentAddress"));
			}
		}

		/// <summary>
		/// Snapshot of the fields a business partner can push into a document, compared before and
		/// after the partner is applied. Equals requires all six values to match; strings are
		/// compared ordinally and are case-sensitive.
		/// </summary>
		protected class DocumentDataTransferredFromBusinessPartner : IEquatable<DocumentDataTransferredFromBusinessPartner>
		{
			public Guid? ActivityGuid { get; internal set; }

			public Guid? CentreGuid { get; internal set; }

			public string SellingPriceType { get; internal set; }

			public Guid? PaymentTypeGuid { get; internal set; }

			public Guid? CurrencyGuid { get; internal set; }

			public string SymVar { get; internal set; }

			public bool Equals(DocumentDataTransferredFromBusinessPartner other)
			{
				if (other == null)
				{
					return false;
				}

				if (ActivityGuid != other.ActivityGuid || CentreGuid != other.CentreGuid)
				{
					return false;
				}

				if (PaymentTypeGuid != other.PaymentTypeGuid)
				{
					return false;
				}

				if (CurrencyGuid != other.CurrencyGuid)
				{
					return false;
				}

				if (!string.Equals(SellingPriceType, other.SellingPriceType))
				{
					return false;
				}

				if (!string.Equals(SymVar, other.SymVar))
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Returns Guid.Empty, not null, for documents without foreign-currency support. Snapshots
		/// of such documents then always agree, and SetDefaultValues never matches them against a
		/// partner's non-empty currency.
		/// </summary>
		private Guid? GetCurrencyGuidForSupportedDocument()
		{
			Guid? currencyGuid = Guid.Empty;

			if (Data is IForeignCurrencyDocument foreignCurrencyDocument)
			{
				currencyGuid = foreignCurrencyDocument.CurrencyGuid;
			}

			return currencyGuid;
		}

		/// <summary>
		/// Same convention as the currency: Guid.Empty for documents without payment-type support.
		/// </summary>
		protected virtual Guid? GetPaymentTypeGuid()
		{
			Guid? paymentTypeGuid = Guid.Empty;

			if (Data is IPaymentTypeSupport paymentTypeSupport)
			{
				paymentTypeGuid = paymentTypeSupport.PaymentTypeGuid;
			}

			return paymentTypeGuid;
		}

		protected virtual bool CheckDocumentDataEquals(DocumentDataTransferredFromBusinessPartner oldDocumentData)
		{
			return CreateDocumentDataTransferredFromBusinessPartner().Equals(oldDocumentData);
		}

		/// <summary>
		/// SymVar is left unset here, so the base comparison treats it as equal (null against null)
		/// unless an override fills it.
		/// </summary>
		protected virtual DocumentDataTransferredFromBusinessPartner CreateDocumentDataTransferredFromBusinessPartner()
		{
			var oldDocumentData = new DocumentDataTransferredFromBusinessPartner()
			{
				ActivityGuid = Data.ActivityGuid,
				CentreGuid = Data.CentreGuid,
				PaymentTypeGuid = GetPaymentTypeGuid(),
				CurrencyGuid = GetCurrencyGuidForSupportedDocument(),
			};

			if (Data is ISellingPriceSupport supportSellingPriceType)
			{
				oldDocumentData.SellingPriceType = supportSellingPriceType.SellingPriceType;
			}

			return oldDocumentData;
		}

		/// <summary>
		/// ParentGuid is the Guid of the business partner the document is created for. A missing
		/// partner leaves the document unchanged, and cancellation is swallowed because a newer
		/// request has replaced this one.
		/// </summary>
		protected async Task LoadBusinessPartner(CancellationToken token)
		{
			try
			{
				var businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(ParentGuid, token);

				if (businessPartner == null)
				{
					return;
				}

				await LoadBusinessPartnerInfo(businessPartner);
			}
			catch (OperationCanceledException) { }
		}

		/// <summary>
		/// Order matters: the partner's values go into the document first, then the header reacts,
		/// then items switch to the partner's selling-price type.
		/// </summary>
		private async Task LoadBusinessPartnerInfo(BusinessPartner businessPartner)
		{
			await DocumentService.SetBusinessPartnerIntoDocument(Data, businessPartner);
			await HeaderViewModel.OnBusinessPartnerChanged(businessPartner);
			ItemsViewModel.OnBusinessPartnerChanged(businessPartner.SellingPriceType);
		}

		/// <summary>
		/// Undoes values that came from the removed business partner. A field is cleared only when
		/// the partner had a value, the document's value is not the user or company default, and it
		/// still equals the partner's value. Example: partner centre C, user default D, document
		/// centre C: cleared and preselected again; document centre D: kept. Partner data is
		/// cleared at the end in every case.
		/// </summary>
		public virtual async Task SetDefaultValues()
		{
			Guid? businessPartnerGuid = Data.BusinessPartnerGuid;

			if (businessPartnerGuid == null)
			{
				return;
			}

			BusinessPartner businessPartner = await Mvx.IoCProvider.Resolve<BusinessPartnerService>().GetEntityAsync(businessPartnerGuid.Value);

			// Partner no longer exists: its values cannot be compared, so only the partner and
			// delivery fields are cleared.
			if (businessPartner == null)
			{
				ClearBusinessPartnerInfo();
				return;
			}

			if (!businessPartner.ActivityGuid.IsNullOrEmpty())
			{
				if (Data.ActivityGuid != App.Session.UserInfo.DefaultActivityGuid)
				{
					if (Data.ActivityGuid == businessPartner.ActivityGuid)
					{
						Data.ActivityGuid = null;
						DetailViewModel.PreselectActivity();
						DidDocumentDataChange = true;
					}
				}
			}

			if (!businessPartner.CentreGuid.IsNullOrEmpty())
			{
				if (Data.CentreGuid != App.Session.UserInfo.DefaultCentreGuid)
				{
					if (Data.CentreGuid == businessPartner.CentreGuid)
					{
						Data.CentreGuid = null;
						DetailViewModel.PreselectCentre();
						DidDocumentDataChange = true;
					}
				}
			}

			if (!businessPartner.SellingPriceType.IsNullOrWhiteSpace())
			{
				if (Data is ISellingPriceSupport supportsSellingPrice)
				{
					if (!supportsSellingPrice.SellingPriceType.IsNullOrWhiteSpace())
					{
						if (supportsSellingPrice.SellingPriceType != App.Session.BasicSellingPrice?.Code)
						{
							if (supportsSellingPrice.SellingPriceType == businessPartner.SellingPriceType)
							{
								// The selling-price type is reset to an empty string, not to the
								// basic price code; a value already equal to the basic code never
								// reaches this step.
								supportsSellingPrice.SellingPriceType = string.Empty;
								DidDocumentDataChange = true;
							}
						}
					}
				}
			}

			// IsDefaultPaymentType returns true when the document has no payment type support or
			// no default exists, so this block is skipped in those cases.
			if (!businessPartner.PaymentTypeGuid.IsNullOrEmpty() && !IsDefaultPaymentType())
			{
				Guid? paymentTypeGuid = GetPaymentTypeGuid();
				if (paymentTypeGuid == businessPartner.PaymentTypeGuid)
				{
					SetDefaultPaymentType();
					DidDocumentDataChange = true;
				}
			}

			if (!businessPartner.CurrencyGuid.IsNullOrEmpty() && !IsDocumentInHomeCurrency())
			{
				var supportedCurrencyGuid = GetCurrencyGuidForSupportedDocument();
				if (supportedCurrencyGuid == businessPartner.CurrencyGuid)
				{
					DidDocumentDataChange = true;
					// The flag tells the header whether the document has no items yet; it is
					// passed as Data.Items.Count == 0.
					HeaderViewModel.ClearBusinessPartnerCurrencyGuid(Data.Items.Count == 0);
				}
			}

			ClearBusinessPartnerInfo();
		}

		/// <summary>
		/// Clears both the partner fields and the delivery address, since the address belongs to
		/// the partner.
		/// </summary>
		public void ClearBusinessPartnerInfo()
		{
			Data.ClearBusinessPartnerInfo();
			Data.ClearDeliveryAddressInfo();
		}

		/// <summary>
		/// True also when payment types are unsupported or no default is defined, which lets
		/// callers skip replacing the value. An unset payment type on a supporting document counts
		/// as not default.
		/// </summary>
		private bool IsDefaultPaymentType()
		{
			if (!(Data is IPaymentTypeSupport paymentTypeSupport))
			{
				return true;
			}

			PaymentType defaultPaymentType = GetDefaultPaymentType();
			if (defaultPaymentType is null)
			{
				return true;
			}

			Guid? paymentTypeGuid = paymentTypeSupport.PaymentTypeGuid;
			Guid defaultPaymentTypeGuid = defaultPaymentType.Guid;

			if (!paymentTypeGuid.HasValue)
			{
				return false;
			}

			return paymentTypeGuid == defaultPaymentTypeGuid;
		}

		/// <summary>
		/// A fresh factory is created on every call; the default depends on the current Data.
		/// </summary>
		private PaymentType GetDefaultPaymentType() => new TDocumentFactory().GetDefaultPaymentType(Data);

		/// <summary>
		/// Documents without foreign-currency support count as home currency.
		/// </summary>
		protected bool IsDocumentInHomeCurrency()
		{
			if (!(Data is IForeignCurrencyDocument foreignCurrencyDocument))
			{
				return true;
			}

			return foreignCurrencyDocument.CurrencyGuid == App.Session.HomeCurrency.Guid;
		}

		/// <summary>
		/// Does nothing when the default payment type is missing or has an empty Guid. Documents
		/// that also keep a legacy code receive the matching general code, so both fields stay
		/// consistent.
		/// </summary>
		private void SetDefaultPaymentType()
		{
			if (!(Data is IPaymentTypeSupport paymentTypeSupport))
			{
				return;
			}

			PaymentType defaultPaymentType = GetDefaultPaymentType();
			if (defaultPaymentType is null)
			{
				return;
			}

			if (defaultPaymentType.Guid.IsEmpty())
			{
				return;
			}

			paymentTypeSupport.PaymentTypeGuid = defaultPaymentType.Guid;

			if (Data is ILegacyPaymentTypeSupport legacyPaymentTypeSupport)
			{
				legacyPaymentTypeSupport.PaymentType = defaultPaymentType.GeneralPaymentTypeCode;
			}
		}

		/// <summary>
		/// A new command is built on every read. Running it hands the picker the quantity change
		/// since edit mode began through NavigationStaticCache. Example: baseline template A = 5,
		/// current A = 8: the picker receives A +3, so availability checks count only the added
		/// units. The call also refreshes the registration-number cache as a side effect.
		/// </summary>
		public ICommand PickItemTemplateCommamd
		{
			get
			{
				return new MvxCommand(() =>
				{
					List<TransferredItemTemplateInfo> quantityDifference = ComputeTransferredItemTemplateQuantityDifferences();

					NavigationStaticCache.CachedObject = new ItemTemplateTransferTransferData(ComputeTransferredItemTemplateQuantityDifference(originalTransferredItemTemplateQuantities,
																																				quantityDifference));
					NavigateTo<ItemTemplatePickerViewModel>(new NavigationParentItemDetail { Guid = Guid.Empty, 
																							  ParentGuid = Data.Guid, 
																							  IsItemTemplateQuantityCheckEnabled = DocumentService.IsDocumentAffectingItemTemplateQuantity, 
																							  DocumentTypeAssemblyQualifiedName = typeof(TDocument).AssemblyQualifiedName });
				});
			}
		}

		/// <summary>
		/// Snapshots the document state a new item needs, because the item view model works on its
		/// own copy and cannot read the parent.
		/// </summary>
		public ICommand NewItemCommand
		{
			get
			{
				return new MvxCommand(() =>
				{
					var parameters = new DocumentItemViewModelInitParam
					{
						Guid = Guid.Empty,
						ParentGuid = Data.Guid,
						IsInEditMode = IsInEditMode,
						IsEditable = CanEditDocumentItemAnyData,
						CanEditDocumentItemSignificantData = CanEditDocumentItemSignificantData,
						CurrencySymbol = Data.CurrencySymbol,
						ExchangeRate = PassExchangeRate(),
						IsReverseChargeSetForDocument = ApplicationLocale.IsCzech && Data is IDocumentWithReverseCharge documentWithReverseCharge ? documentWithReverseCharge.ReverseCharge : false,
						VatCalculationMethod = Data.VatCalculationMethod,
						DocumentDateForDeterminingVatCalculationMethod = Data.DetermineDocumentDateForVatCalculation(),
						IsDocumentInVatPayerMode = IsDocumentInVatPayerMode(),
						DocumentExported = Exported,
						DocumentHasLiquidation = HasLiquidation,
						IsDocumentFinished = IsDocumentFinished,
						DocumentVatRateValidityDate = DocumentVatRateValidityDate,
					};

					NavigateTo<TDocumentItemViewModel, DocumentItemViewModelInitParam>(parameters);

				});
			}
		}

		private bool isDeletable;

		/// <summary>
		/// Raises PropertyChanged on every set, even for an unchanged value.
		/// </summary>
		public virtual bool IsDeletable { get => isDeletable; set { isDeletable = value; RaisePropertyChanged(nameof(IsDeletable)); } }

		/// <summary>
		/// Set through ForceOnlineSaveMessage. SaveUpdatedDocument then sends the edit to the API
		/// immediately, and the flag is cleared after a successful save.
		/// </summary>
		public bool IsOnlineSavingForced { get; private set; }
		public string OnlineSavingForceReasonMessage { get; private set; }

		public void ForceOnlineSaving(string reasonMessage)
		{
			IsOnlineSavingForced = true;
			OnlineSavingForceReasonMessage = reasonMessage;
		}

		protected void ClearIsOnlineSavingForcedFlag()
		{
			IsOnlineSavingForced = false;
			OnlineSavingForceReasonMessage = null;
		}

		/// <summary>
		/// Edit mode is taken from the navigation parameters before any data is loaded.
		/// </summary>
		protected override void PrepareProperties()
		{
			base.PrepareProperties();

			IsInEditMode = InitParameters.IsInEditMode;
		}

		/// <summary>
		/// Converts the rate into one unit of foreign currency. Example: ExchangeRate 1680 for
		/// ExchangeRateQuantity 100 gives 16.80. Returns null for home-currency documents or when
		/// either value is missing.
		/// </summary>
		public decimal? PassExchangeRate()
		{
			if (Data is IForeignCurrencyDocument foreignCurrencyDocument && foreignCurrencyDocument.IsDocumentInForeignCurrency)
			{
				var exchangeRate = foreignCurrencyDocument.ExchangeRate;
				var exchangeRateQuantity = (decimal?)foreignCurrencyDocument.ExchangeRateQuantity;

				if (exchangeRate.HasValue && exchangeRateQuantity.HasValue)
				{
					return (exchangeRate.GetValueOrDefault() / exchangeRateQuantity.GetValueOrDefault());
				}
			}
			return null;
		}

		/// <summary>
		/// Toggles edit mode, saving first when leaving edit mode with changes or a new concept.
		/// Every failed step (sync running, BeforeSave, validation, item-template warning,
		/// registration-number question, save) returns early, so edit mode is only left after a
		/// successful save. With nothing to save the mode just toggles.
		/// </summary>
		public override async Task MainFabActionAsync()
		{
			if (SyncManager.IsBusy)
			{
				await UserInteractionService.ShowMessageAsync(SharedStrings.SyncInProgressError);
				return;
			}

			if (IsInEditMode && (WasChanged || await IsConceptAsync()))
			{
				Errors.Clear();

				if (!(await BeforeSave()).IsOk)
				{
					return;
				}

				List<ValidationResult> results = new List<ValidationResult>();

				if (await ValidateEntity(results))
				{
					if (!await Mvx.IoCProvider.Resolve<DocumentMessageDisplayService>().ShowItemTemplateCheckWarningWhenNeeded(Data, DocumentActionEnum.Edit))
					{
						return;
					}

					if (!(await ValidateIfAllItemsWithRegistrationNumberHaveContentFilled()).IsOk)
					{
						return;
					}

					using (DoWithProgressIndicator(SharedStrings.DocumentSaveOnline))
					{
						NotifyHideKeyboard();
						// Cancels any save still running from an earlier tap before starting this
						// one.
						MainFabCommandTokenSource?.Cancel();
						MainFabCommandTokenSource = new CancellationTokenSource();
						CancellationToken token = MainFabCommandTokenSource.Token;
						try
						{
							// Totals are checked and corrected before storing so saved amounts
							// match the items.
							DocumentCalculationServiceProvider.Instance.CreateDocumentCalculationService<TDocument,TDocumentItem>(Data).CheckAndFixDocumentAmounts(Data, "Update entity");
							// The stored copy from before this edit is kept so related entities
							// can be synchronised against what changed.
							var originalDocument = await DocumentService.GetDocumentWithItemsAsync(Data.Guid, token);

							SetNullValueToRegistrationNumberIdIfEmpty();
							if (!await SaveDocument(token, originalDocument))
							{
								return;
							}

							// Clone and delete permissions can change once the document is stored,
							// so they are read again from the saved data.
							IsCloneAble = Data.IsCloneable;
							IsDeletable = Data.IsDeletable;
							WasChanged = false;

							await LoadAdditionalChildViewModelData();
							ClearIsOnlineSavingForcedFlag();
							RaisePropertyChanged(nameof(Errors));
						}
						catch (OperationCanceledException)
						{
							return;
						}
					}

					// Runs after the progress indicator is disposed so the alert is not hidden
					// behind it.
					await ShowMissingIbanInfo();
				}
				else
				{
					// Validation failed: errors are shown and edit mode stays on.
					AttachErrors(results);
					RaisePropertyChanged(nameof(Errors));
					NotifyErrorEvent();
					return;
				}
			}

			await ToggleEditMode();
		}

		protected virtual async Task ShowMissingIbanInfo()
		{
			if (IsMissingIbanIconVisible)
			{
				await UserInteractionService.ShowAlertAsync(SharedStrings.MissingIbanInfo);
			}
		}

		/// <summary>
		/// A Guid.Empty registration number is turned into null so it is stored as unset; null
		/// values stay as they are.
		/// </summary>
		protected void SetNullValueToRegistrationNumberIdIfEmpty()
		{
			Data.Items.ForEach(item =>
			{
				if (item is IRegistrationNumberSupport registrationNumberSupport)
				{
					if (registrationNumberSupport.RegistrationNumberGuid?.IsEmpty() == true)
					{
						registrationNumberSupport.RegistrationNumberGuid = null;
					}
				}
			});
		}

		/// <summary>
		/// Lists items whose template needs a registration number but has none, limited to types
		/// supported by the document service and the company. Each template appears once. If the
		/// user answers no, an error with an empty message is returned; callers stop on it without
		/// another alert.
		/// </summary>
		protected async Task<CommonOperationResult> ValidateIfAllItemsWithRegistrationNumberHaveContentFilled()
		{
			List<TDocumentItem> noneFilledRegistrationNumberItems = Data.Items
																	.Where(x => x is IRegistrationNumberSupport y
																				&& y.ItemTemplateRegistrationNumberType.HasRegistrationNumber()
																				&& y.RegistrationNumberGuid.IsNullOrEmpty()
																				&& y.ItemTemplateRegistrationNumberType.In(DocumentService.SupportedRegistrationNumberTypes)
																				&& y.ItemTemplateRegistrationNumberType.In(
																								AppFeatureDetection.SupportedRegistrationNumbersByCompany)
																	)
																	.Distinct(x => x.ItemTemplateGuid).ToList();

			// Passes when the feature is off or nothing is missing.
			if (!(AppFeatureDetection.AreRegistrationNumbersSupported && noneFilledRegistrationNumberItems.Count != 0))
			{
				return CommonOperationResult.Ok();
			}

			// Example: items "Bolt" and "Nut" produce a line break, then "Bolt,", a line break and
			// "Nut", each name on its own line.
			string noneFilledRegistrationNumberItemsString = Environment.NewLine + noneFilledRegistrationNumberItems.Select(x => x.Text).JoinStringsWith("," + Environment.NewLine);
			string warningMessage = string.Format(SharedStrings.SomeItemsDoesNotHaveRegistrationNumberContentFilled, noneFilledRegistrationNumberItemsString);

			if (!await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Warning, warningMessage))
			{
				return CommonOperationResult.Error(string.Empty);
			}

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// Hook that may cancel a save before validation; the base always allows it.
		/// </summary>
		protected virtual Task<CommonOperationResult> BeforeSave()
		{
			return Task.FromResult(CommonOperationResult.Ok());
		}

		protected async Task SynchronizeRelatedEntitiesFromApi(TDocument document, TDocument originalDocument)
		{

			// DoWithViewModel scopes this view model to the service for the duration of the sync.
			using (DocumentViewModelService.DoWithViewModel(this))
			{
				await DocumentViewModelService.SynchronizeRelatedEntitiesFromApiWithProgressIndicatorAsync(document, originalDocument);
			}
		}

		/// <summary>
		/// Unknown currency Guids leave the symbol unchanged; otherwise the symbol (or code when
		/// there is no symbol) is written to the document and every item.
		/// </summary>
		private void DetermineAndRefreshCurrencySymbol()
		{
			if (Data is IForeignCurrencyDocument foreignCurrencyDocument)
			{
				Currency currency = App.Session.Currencies.Find(x => x.Guid == foreignCurrencyDocument.CurrencyGuid);
				if (currency is object)
				{
					string currencySymbol = currency.GetSymbolOrCode();
					Data.CurrencySymbol = currencySymbol;
					RefreshCurrencySymbol(currencySymbol);
				}
			}
		}

		/// <summary>
		/// When entering edit mode, aborts if the document is gone, the user lacks access, or
		/// item-template rights forbid editing. Leaving never checks. IsConcept is cleared in both
		/// directions. Baselines are captured only after the switch into edit mode.
		/// </summary>
		protected virtual async Task ToggleEditMode()
		{
			if (!IsInEditMode && !await DocumentViewModelService.CheckIfDocumentExistAndUserHasAccess(Data))
			{
				return;
			}

			if (!IsInEditMode && !await DocumentViewModelService.CheckIfCanEditDocumentAccordingToRightsForItemTemplates(Data))
			{
				return;
			}

			if (!IsInEditMode)
			{
				Data.PropertyChanged -= Data_PropertyChanged;
				Data.PropertyChanged += Data_PropertyChanged;
			}

			IsConcept = false;

			bool wasInEditMode = IsInEditMode;
			IsInEditMode = !IsInEditMode;

			if (!wasInEditMode)
			{
				OnAfterEditModeTurnedOn();
			}
		}

		/// <summary>
		/// Hook for offline saves to react to print processing; the base accepts any result.
		/// </summary>
		protected virtual CommonOperationResult ProcessDocumentPrintProcessingResult(DocumentPrintProcessingResult<TDocument> documentPrintProcessingResult)
		{
			return CommonOperationResult.Ok();
		}

		protected virtual void RefreshCurrencySymbol(string currencySymbol)
		{
			foreach (TDocumentItem item in Data.Items)
			{
				item.CurrencySymbol = currencySymbol;
			}
		}

		/// <summary>
		/// New versus update is decided by IsConceptAsync, meaning a concept not yet stored
		/// locally. An error with an empty message returns false without an alert.
		/// </summary>
		private async Task<bool> SaveDocument(CancellationToken token, TDocument originalDocument)
		{
			CommonOperationResult result = await IsConceptAsync(token) ? await SaveNewDocument(originalDocument, token) : await SaveUpdatedDocument(originalDocument, token);

			if (result.IsOk)
			{
				return true;

			}
			else
			{
				if (!result.Message.IsNullOrEmpty())
				{
					await UserInteractionService.ShowAlertAsync(result.Message);
				}

				return false;
			}
		}

		/// <summary>
		/// A new document requires a resolved series. An online series saves through the API, an
		/// offline one stores locally. After success the current series and number become the
		/// baseline for later series-change checks.
		/// </summary>
		public virtual async Task<CommonOperationResult> SaveNewDocument(TDocument originalDocument, CancellationToken token)
		{
			if (ActualNumericalSerie == null)
			{
				return CommonOperationResult.Error(SharedStrings.CannotSaveDocumentBecauseCannotDetermineNumericalSeries);
			}

			Data.CreatedDate = DateTimeOffset.UtcNow;

			CommonOperationResult result;
			if (ActualNumericalSerie.IsOnline)
			{
				result = await SaveNewDocumentOnline();
			}
			else
			{
				result = await SaveNewDocumentOffline(token);
			}

			if (!result.IsOk)
			{
				return result;
			}

			defaultNumericalSerie = ActualNumericalSerie;
			defaultDocumentNumber = Data.DocumentNumber;

			using (DocumentViewModelService.DoWithViewModel(this))
			{
				await DocumentViewModelService.SynchronizeRelatedEntitiesFromApiAsync(Data, originalDocument);
			}

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// The local existence check runs only for concepts; a concept already stored counts as
		/// existing and is saved as an update.
		/// </summary>
		public async Task<bool> IsConceptAsync(CancellationToken token = default)
		{
			return IsConcept && !await DocumentService.ExistsAsync(Data.Guid, token);
		}

		/// <summary>
		/// A missing connection gets a message saying online series need internet. If print
		/// processing changed the document, it is synced again. The change message is published
		/// only when something listens for it.
		/// </summary>
		public virtual async Task<CommonOperationResult<ApiResponse<TDocument>>> SaveNewDocumentOnline()
		{
			var result = await SendEntityToApiAndProcessResponse();

			if (!result.IsOk)
			{
				if (result.Value?.ErrorType == SyncErrorTypeEnum.NoInternetConnection)
				{
					result.Message = SharedStrings.InternetConnectionRequiredToSaveDocumentWithOnlineNumericalSeries;
				}
				return result;
			}

			var processPrintResult = await ProcessPrint(Data);

			if (processPrintResult.IsOk && processPrintResult.WasDocumentUpdated)
			{
				await SyncEntity(Data);
			}

			if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
			{
				Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, Data));
			}

			return result;
		}

		/// <summary>
		/// The factory inserts the record under TNumericalSeries and returns the stored document; a
		/// null result aborts the save with an exception.
		/// </summary>
		public virtual async Task<CommonOperationResult> SaveNewDocumentOffline(CancellationToken token)
		{
			Data = await new TDocumentFactory().InsertNewRecord<TNumericalSeries>(Data, token);

			if (Data == null)
			{
				throw new DataMisalignedException(SharedStrings.UnableToInsertNewRecord);
			}

			await DocumentService.InsertOrUpdateDocumentAsync(Data, token);

			// Cancellation is checked after the local write. The thrown exception is caught in
			// MainFabActionAsync, which returns without leaving edit mode.
			if (token.IsCancellationRequested)
			{
				throw new OperationCanceledException();
			}

			var processPrintResult = await ProcessPrint(Data);

			var printResult = ProcessDocumentPrintProcessingResult(processPrintResult);
			if (!printResult.IsOk)
			{
				return printResult;
			}

			await SyncEntity();

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// Marks the document changed, then decides whether it must go to the API now: when the
		/// series changed to an online one, or when online saving is forced. Otherwise it is synced
		/// in the background. Example: offline series A switched to offline series B: the counter
		/// of B is increased and A is checked for decrease, with no immediate API call.
		/// </summary>
		protected virtual async Task<CommonOperationResult> SaveUpdatedDocument(TDocument originalDocument, CancellationToken token)
		{
			Data.Changed();

			bool isSentToApi = false;

			if (ActualNumericalSerie == null)
			{
				return CommonOperationResult.Error(SharedStrings.CannotSaveDocumentBecauseCannotDetermineNumericalSeries);
			}

			// A missing baseline counts as a change, so a document loaded without a series is
			// treated as switching series.
			bool isNumericalSeriesChanged = defaultNumericalSerie == null || defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid;

			bool shouldBeSentToApi = false;
			string message = null;

			if (isNumericalSeriesChanged && ActualNumericalSerie.IsOnline)
			{
				shouldBeSentToApi = true;
				message = SharedStrings.InternetConnectionRequiredToSaveDocumentWithOnlineNumericalSeries;
			}
			else if (IsOnlineSavingForced)
			{
				shouldBeSentToApi = true;
				message = OnlineSavingForceReasonMessage ?? SharedStrings.InternetConnectionRequiredToSaveDocument;
			}

			if (shouldBeSentToApi)
			{
				var result = await SendEntityToApiAndProcessResponse();

				if (!result.IsOk)
				{
					if (result.Value?.ErrorType == SyncErrorTypeEnum.NoInternetConnection && message != null)
					{
						result.Message = message;
					}
					
					// The API reports the record as deleted: the user is told, the local copy is
					// removed with change messages raised so lists update, and the screen closes.
					if ((result.Value != null) && (result.Value.ApiErrorCode.IsExceptionTypeMeaningThatEntityIsDeleted()))
					{
						await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.RecordHasAlreadyBeenDeletedOnApi);
						using (DocumentService.DoWithEntityChangedMessageRaisingEnabled())
						{
							await DocumentService.DeleteEntityAsync(Data.Guid, token);
						}

						CloseSelf();
					}

					return result;
				}

				isSentToApi = true;
			}

			if (isNumericalSeriesChanged)
			{
				if (!ActualNumericalSerie.IsOnline)
				{
					var processOfflineNumericalSeriesAfterDocumentSavedResult = await ProcessOfflineNumericalSeriesAfterDocumentSaved(token);
					if (!processOfflineNumericalSeriesAfterDocumentSavedResult.IsOk)
					{
						return processOfflineNumericalSeriesAfterDocumentSavedResult;
					}
				}

				// The number taken from the old offline series may be returned to it;
				// CheckAndDecreaseNumericalSeries receives the old series' validity date, the old
				// number and its cash register.
				if (defaultNumericalSerie != null && !defaultNumericalSerie.IsOnline && defaultNumericalSerie.NsDocumentGuid != ActualNumericalSerie.NsDocumentGuid)
				{
					await SyncManager.CheckAndDecreaseNumericalSeries<TDocument,TDocumentItem,TNumericalSeries>(Data, defaultNumericalSerie.ValidFrom, DefaultDocumentNumber, defaultNumericalSerie.CashRegisterGuid);
				}

				defaultNumericalSerie = ActualNumericalSerie;
				defaultDocumentNumber = Data.DocumentNumber;
			}

			// Not awaited: SynchronizeUpdatedEntityAndRelatedEntitiesToApiOnBackground is async
			// void, so saving continues while the sync runs.
			if (!isSentToApi)
			{
				SynchronizeUpdatedEntityAndRelatedEntitiesToApiOnBackground(originalDocument, token);
			}

			var processSaleRegistrationAfterUpdatedDocumentResult = await ProcessSaleRegistrationAfterUpdatedDocument(isSentToApi);
			if (!processSaleRegistrationAfterUpdatedDocumentResult.IsOk)
			{
				return processSaleRegistrationAfterUpdatedDocumentResult;
			}

			if (Messenger.HasSubscriptionsFor<ItemChangedMessage<TDocument>>())
			{
				Messenger.Publish(new ItemChangedMessage<TDocument>(this, ItemActionEnum.CHANGE, Data));
			}

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// Order matters: local update first, then the hook, a cancellation check, marking the
		/// document as syncing, sending it, and finally synchronising related entities against the
		/// original.
		/// </summary>
		protected virtual async Task SynchronizeUpdatedEntityAndRelatedEntitiesToApi(TDocument originalDocument, CancellationToken token)
		{
			await DocumentService.UpdateDocumentWithItemsAsync(Data, token);

			await BeforeSynchronizeUpdatedEntityToApi();

			token.ThrowIfCancellationRequested();

			Data.IsSyncing = true;
			Data.Changed();

			await SyncManager.SyncSendItem(Data);

			using (DocumentViewModelService.DoWithViewModel(this))
			{
				await DocumentViewModelService.SynchronizeRelatedEntitiesFromApiAsync(Data, originalDocument);
			}
		}

		protected virtual Task BeforeSynchronizeUpdatedEntityToApi()
		{
			return Task.CompletedTask;
		}

		protected virtual async void SynchronizeUpdatedEntityAndRelatedEntitiesToApiOnBackground(TDocument originDocument, CancellationToken token)
		{
			await SynchronizeUpdatedEntityAndRelatedEntitiesToApi(originDocument, token);
		}

		protected virtual async Task<CommonOperationResult> ProcessSaleRegistrationAfterUpdatedDocument(bool isSentToApi)
		{
			return await Task.FromResult(CommonOperationResult.Ok());
		}

		protected virtual async Task<CommonOperationResult> ProcessOfflineNumericalSeriesAfterDocumentSaved(CancellationToken token)
		{
			Guid? nsCashRegisterGuid = (Data as ICashTransaction)?.CashRegisterGuid;
			await new TDocumentFactory().IncreaseNumericalSerie<TNumericalSeries>(Data.DocumentType, Data.Date, nsCashRegisterGuid, token);

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// On success the server copy replaces Data, and the user is warned when the server
		/// assigned a different number. On failure the entity is fetched again after the error
		/// code, and the result carries the response so callers can inspect ErrorType and
		/// ApiErrorCode.
		/// </summary>
		private async Task<CommonOperationResult<ApiResponse<TDocument>>> SendEntityToApiAndProcessResponse()
		{
			ApiResponse<TDocument> response = await SyncManager.SendEntityToApi(Data);

			if (response.IsSuccess)
			{
				await SyncManager.ProcessSuccessfulResponseAfterSentToApi(Data, response);

				if (!Data.DocumentNumber.Equals(response.Data.DocumentNumber))
				{
					await UserInteractionService.ShowAlertAsync(SharedStrings.DocumentNumericalSerieChanged);
				}

				Data = response.Data;

				return CommonOperationResult.OkWithValue(response);
			}
			else
			{
				await SyncManager.GetEntityFromApiAfterErrorCode(response);
				return CommonOperationResult.ErrorWithValue(response.ErrorType == SyncErrorTypeEnum.NoInternetConnection ? SharedStrings.InternetConnectionRequiredToSaveDocument : response.ErrorMessage, response);
			}
		}

		/// <summary>
		/// Captures the baselines at the moment editing starts: per-template transferred quantities
		/// and per-line quantities with registration numbers. Later difference calculations and the
		/// GetOriginal methods compare against these.
		/// </summary>
		protected virtual void OnAfterEditModeTurnedOn()
		{
			originalTransferredItemTemplateQuantities = ComputeTransferredItemTemplateQuantityDifferences();
			originalDocumentItemQuantityList = Data.Items.Select(x => new DocumentItemQuantity()
			{
				Guid = x.Guid,
				ItemTemplateGuid = x.ItemTemplateGuid,
				Quantity = x.Quantity,
				RegistrationNumberId = (x as IRegistrationNumberSupport)?.RegistrationNumberGuid
			}).ToList();
		}

		/// <summary>
		/// Base documents have no print step and report the document as not updated.
		/// </summary>
		protected virtual Task<DocumentPrintProcessingResult<TDocument>> ProcessPrint(TDocument document)
		{
			return Task.FromResult(DocumentPrintProcessingResult.NotUpdated(document));
		}

		/// <summary>
		/// A cached concept either reloads its series when asked to, or looks up the default one;
		/// exchange-rate fixing also comes from the navigation parameters.
		/// </summary>
		protected virtual async Task AfterConceptInitializedFromCache()
		{
			if (InitParameters.ReloadNumericalSerie)
			{
				NumericalSerieTokenSource?.Cancel();
				NumericalSerieTokenSource = new CancellationTokenSource();
				await LoadNumericalSerie(NumericalSerieTokenSource.Token);
			}
			else
			{
				await LoadDefaultNumericalSerieAsync();
			}

			IsExchangeRateFixed = InitParameters.IsExchangeRateFixed;

			await LoadAdditionalChildViewModelData();
		}

		/// <summary>
		/// Every child is optional here, unlike in OnPropertyChanged.
		/// </summary>
		protected override void NotifyChildren(ParentDataObjectChanged message)
		{
			HeaderViewModel?.HandleParentChange(message);
			PaymentViewModel?.HandleParentChange(message);
			DetailViewModel?.HandleParentChange(message);
			ItemsViewModel?.HandleParentChange(message);
			VatViewModel?.HandleParentChange(message);
			NoteViewModel?.HandleParentChange(message);
		}

		protected override void NotifyChildrenDataProperty(ParentDataChanged message)
		{
			HeaderViewModel?.HandleDataChange(message);
			PaymentViewModel?.HandleDataChange(message);
			DetailViewModel?.HandleDataChange(message);
			ItemsViewModel?.HandleDataChange(message);
			VatViewModel?.HandleDataChange(message);
			NoteViewModel?.HandleDataChange(message);
		}

		/// <summary>
		/// After one second, if the cached document fails validation, the main action runs; when
		/// the document counts as changed or as a new concept, that path attaches the validation
		/// errors. Async void: nothing awaits it.
		/// </summary>
		private async void PostErrorValidateDelayed()
		{
			await Task.Delay(1000);

			var results = new List<ValidationResult>();
			if (!Validator.TryValidateObject(Data, new ValidationContext(Data), results, true))
			{
				MainFabCommand.Execute();
			}
		}

		/// <summary>
		/// Online series are always refreshed from the API, as are missing ones, because online
		/// numbering is issued by the server.
		/// </summary>
		private async Task LoadDefaultNumericalSerieAsync()
		{
			Guid? nsCashRegisterGuid = null;

			if (Data is ICashTransaction cashTransaction)
			{
				nsCashRegisterGuid = cashTransaction.CashRegisterGuid;
			}

			defaultNumericalSerie = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSerieAsync(Data.DocumentType, Data.Date, nsCashRegisterGuid);

			if (defaultNumericalSerie is null || defaultNumericalSerie.IsOnline)
			{
				NumericalSerieTokenSource?.Cancel();
				NumericalSerieTokenSource = new CancellationTokenSource();
				defaultNumericalSerie = await LoadNumericalSerieFromApi(NumericalSerieTokenSource.Token, nsCashRegisterGuid);
			}

			ActualNumericalSerie = defaultNumericalSerie;
			defaultDocumentNumber = Data.DocumentNumber;
		}

		/// <summary>
		/// Two paths. A document left in NavigationStaticCache is adopted and the cache cleared
		/// only after setup succeeds. Otherwise a new document is created (unless restored), a
		/// series is loaded, and the screen closes if that fails. Without a partner the method
		/// returns before partner loading; otherwise the partner is applied and a toast is queued
		/// if it changed the document.
		/// </summary>
		protected override async Task CreateNewEntityAsync()
		{
			bool isFromStaticCache = false;

			if (NavigationStaticCache.CachedObject is TDocument cachedDocument)
			{
				try
				{
					IsBeingInitializedFromCache = true;
					Data = cachedDocument;
					await AfterConceptInitializedFromCache();
					isFromStaticCache = true;

					if (IsInEditMode)
					{
						PostErrorValidateDelayed();
					}

					NavigationStaticCache.CachedObject = null;
				}
				finally
				{
					IsBeingInitializedFromCache = false;
				}
			}
			else
			{
				if (!IsRestoredFromBundle)
				{
					Data = await new TDocumentFactory().Instantiate();
				}

				NumericalSerieTokenSource?.Cancel();
				NumericalSerieTokenSource = new CancellationTokenSource();
				var resultNumericalSerie = await LoadNumericalSerie(NumericalSerieTokenSource.Token);
				if (!resultNumericalSerie.IsOk)
				{
					CloseSelf();
					return;
				}

				await ItemsViewModel.InitSellingPriceAsync();
				await LoadAdditionalChildViewModelData();

				if (!IsRestoredFromBundle)
				{
					// ParentGuid doubles as the business partner Guid; empty means the document
					// was opened without a partner.
					if (ParentGuid == Guid.Empty)
					{
						ClearBusinessPartnerInfo();
						return;
					}
					else
					{
						Data.BusinessPartnerGuid = ParentGuid;
					}
				}
			}

			if (!IsRestoredFromBundle)
			{
				var oldDocumentData = CreateDocumentDataTransferredFromBusinessPartner();

				_businessPartnerTokenSource?.Cancel();
				_businessPartnerTokenSource = new CancellationTokenSource();
				await LoadBusinessPartner(_businessPartnerTokenSource.Token);
				// isFromStaticCache tells the header whether the currency came with the cached
				// document.
				await HeaderViewModel.SetCurrencyFromAddressBookByBusinessPartner(isFromStaticCache);

				if (!CheckDocumentDataEquals(oldDocumentData))
				{
					await RegisterEventForProcessingAfterViewAppeared(() => UserInteractionService.ShowToast(SharedStrings.DocumentChangedByBusinessPartner));
				}
			}
		}

		/// <summary>
		/// Keeps the current series while it is still valid for the date and the cash register (a
		/// fixed series ignores the register); in that case the original number is restored only
		/// when this is the loaded series. Otherwise it looks up a series and checks its number,
		/// fetching online or missing ones from the API. Cancellation returns an error with an
		/// empty message.
		/// </summary>
		public async Task<CommonOperationResult> LoadNumericalSerie(CancellationToken token)
		{
			Guid? nsCashRegisterGuid = null;
			if (Data is ICashTransaction cashTransaction)
			{
				nsCashRegisterGuid = cashTransaction.CashRegisterGuid;
			}

			string prevDocNumber = Data.DocumentNumber;
			if (ActualNumericalSerie != null && ActualNumericalSerie.ValidFrom <= Data.Date && ActualNumericalSerie.ValidTo >= Data.Date &&
				(ActualNumericalSerie.CashRegisterGuid == nsCashRegisterGuid || ActualNumericalSerie.IsFixed))
			{
				if (defaultNumericalSerie != null && defaultNumericalSerie.NsDocumentGuid == ActualNumericalSerie.NsDocumentGuid && !string.IsNullOrWhiteSpace(defaultDocumentNumber))
				{
					Data.DocumentNumber = defaultDocumentNumber;
					await AfterDocumentNumberChangedByNumericalSeriesChange(prevDocNumber);
				}
				return CommonOperationResult.Ok();
			}

			try
			{
				CommonOperationResult<TNumericalSeries> resultNumericalSeries = await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().FindNumericalSeriesAndCheckNumberAsync(Data.DocumentType, Data.Date, nsCashRegisterGuid, token);

				if (!resultNumericalSeries.IsOk)
				{
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.NumericalSeries, resultNumericalSeries.Message);
					return CommonOperationResult.Error(resultNumericalSeries.Message);
				}

				if (resultNumericalSeries.Value is null || resultNumericalSeries.Value.IsOnline)
				{
					resultNumericalSeries.Value = await LoadNumericalSerieFromApi(token, nsCashRegisterGuid);

					if (resultNumericalSeries.Value is null)
					{
						return CommonOperationResult.Error(string.Empty);
					}
				}


				ActualNumericalSerie = resultNumericalSeries.Value;
				// A new number is proposed from the series, but switching back to the original
				// series restores the original number rather than using a fresh one. Example:
				// loaded as series S with number 0042, switched to T and back to S: Data keeps
				// 0042.
				Data.DocumentNumber = resultNumericalSeries.Value.GetNextDocumentNumber();

				if (defaultNumericalSerie != null && ActualNumericalSerie != null && defaultNumericalSerie.NsDocumentGuid == ActualNumericalSerie.NsDocumentGuid && !string.IsNullOrWhiteSpace(defaultDocumentNumber))
				{
					Data.DocumentNumber = defaultDocumentNumber;
					await AfterDocumentNumberChangedByNumericalSeriesChange(prevDocNumber);
					return CommonOperationResult.Ok();
				}
			}
			catch (TaskCanceledException)
			{
				return CommonOperationResult.Error(string.Empty);
			}
			catch (OperationCanceledException)
			{
				return CommonOperationResult.Error(string.Empty);
			}

			await AfterDocumentNumberChangedByNumericalSeriesChange(prevDocNumber);

			return CommonOperationResult.Ok();
		}

		/// <summary>
		/// Hook called after the number changed because of the series, with the number held before.
		/// </summary>
		public virtual async Task AfterDocumentNumberChangedByNumericalSeriesChange(string previousDocumentNumber)
		{
			await Task.CompletedTask;
		}

		/// <summary>
		/// Loops until a series arrives or the user gives up. A missing connection or a general
		/// failure clears ActualNumericalSerie and offers a retry. Declining closes a concept and
		/// returns null. Specific API errors end with an alert, an unsupported version with a
		/// message, an unknown user with a redirect to login. A received series is stored locally
		/// before it is returned.
		/// </summary>
		protected async Task<TNumericalSeries> LoadNumericalSerieFromApi(CancellationToken token, Guid? nsCashRegisterGuid)
		{
			TNumericalSeries ns = default;

			LoadingText = SharedStrings.DownloadingNumericalSeries;
			while (true)
			{
				if (!CrossConnectivity.Current.IsConnected)
				{
					ActualNumericalSerie = default;

					if (await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Error, SharedStrings.ErrorNoConnectionWhenLoadingNumericalSeriesConfirmRetry))
					{
						continue;
					}

					if (IsConcept)
					{
						CloseSelf();
					}

					return ns;
				}

				ApiResponse<TNumericalSeries> response = await Mvx.IoCProvider.Resolve<INumericalSeriesApiClient<TNumericalSeries>>().GetNumericalSeries(Data.DocumentType, Data.Date, nsCashRegisterGuid, token);

				if (response.IsSuccess && response.Data != null)
				{
					await Mvx.IoCProvider.Resolve<INumericalSerieService<TNumericalSeries>>().InsertOrUpdateNumericalSeriesAsync(Data.DocumentType, response.Data, token);
					ns = response.Data;
					break;
				}
				else if (response.ApiErrorCode.In(ErrorCode.NumericalSeriesNumberDuplicity,
								     ErrorCode.NumericalSerieDefinitionNotExist,
								     ErrorCode.NumberOfDevicesIsAlreadyOccupied,
								     ErrorCode.Unauthorized))
				{
					// For an existing document the alert adds that it cannot be edited, since it
					// stays without a series.
					string message = IsConcept ? response.ErrorMessage : $"{response.ErrorMessage} {SharedStrings.DocumentCannotBeEdited}";

					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, message);

					if (IsConcept)
					{
						CloseSelf();
					}

					return ns;
				}
				else if (response.ApiErrorCode == ErrorCode.NotSupportedAppVersion)
				{
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.NotSupportedVersionInfoMessage);
					return ns;
				}
				else if (response.ApiErrorCode == ErrorCode.UserNotFound)
				{
					await UserInteractionService.ShowAlertDialogAsync(SharedStrings.UserNotFound, SharedStrings.UserNotFound);
					await App.RedirectToLoginPage(true);
					return ns;
				}

				ActualNumericalSerie = default;

				// A cancelled request with no API error code ends quietly, without asking to
				// retry.
				if (response.ApiErrorCode == 0 && response.Exception is TaskCanceledException)
				{
					return ns;
				}

				if (!await UserInteractionService.ShowYesNoDialogAsync(SharedStrings.Error, SharedStrings.ErrorLoadingNumericalSeriesConfirmRetry))
				{
					if (IsConcept)
					{
						CloseSelf();
					}

					return ns;
				}
			}

			return ns;
		}

		/// <summary>
		/// Diffs current per-template totals against the baseline by template Id. Example: original
		/// {A:5, B:2}, current {A:8, C:1} gives A +3, C +1, B −2. Zero changes are dropped, and the
		/// registration-number cache is refreshed along the way.
		/// </summary>
		private List<TransferredItemTemplateInfo> ComputeTransferredItemTemplateQuantityDifference(List<TransferredItemTemplateInfo> originalQuantities, List<TransferredItemTemplateInfo> currentQuantities)
		{
			EnumerableChanges<TransferredItemTemplateInfo> changes = currentQuantities.DetermineChangesFrom(originalQuantities, i => i.Id);

			ComputeRegistrationNumberQuantityDifferenceAndSetToCache(originalQuantities, currentQuantities);
			List<TransferredItemTemplateInfo> result = new List<TransferredItemTemplateInfo>();

			foreach (TransferredItemTemplateInfo info in changes.NewItems.Where(i => i.TransferredQuantity != 0))
			{
				result.Add(new TransferredItemTemplateInfo(info.Id, info.TransferredQuantity));
			}

			foreach (UpdatedEnumerableItem<TransferredItemTemplateInfo, TransferredItemTemplateInfo> updatedItem in changes.UpdatedItems)
			{
				decimal differenceMap = updatedItem.Current.TransferredQuantity - updatedItem.Original.TransferredQuantity;
				if (differenceMap != 0)
				{
					result.Add(new TransferredItemTemplateInfo(updatedItem.Current.Id, differenceMap));
				}
			}

			foreach (TransferredItemTemplateInfo info in changes.RemovedItems.Where(i => i.TransferredQuantity != 0))
			{
				result.Add(new TransferredItemTemplateInfo(info.Id, -info.TransferredQuantity));
			}

			return result;
		}

		/// <summary>
		/// Same diff at registration-number level, keyed by (template, number). Example: baseline
		/// A/R1 = 4, current A/R1 = 1 and A/R2 = 2 gives A/R1 −3 and A/R2 +2. The cache maps
		/// template to number to summed change. Omitted arguments default to the edit-mode baseline
		/// and the current items.
		/// </summary>
		public void ComputeRegistrationNumberQuantityDifferenceAndSetToCache(List<TransferredItemTemplateInfo> originalQuantities = null, List<TransferredItemTemplateInfo> currentQuantities = null)
		{
			if (originalQuantities == null)
			{
				originalQuantities = originalTransferredItemTemplateQuantities;
			}

			if (currentQuantities == null)
			{
				currentQuantities = ComputeTransferredItemTemplateQuantityDifferences();
			}

			IEnumerable<TransferredRegistrationNumberInfo> originalRegistrationNumberInfos = originalQuantities
																							.Where(x => x.TransferredRegistrationNumberQuantityMap.Count > 0)
																							.SelectMany(
																									x => x.TransferredRegistrationNumberQuantityMap,
																			(info, pair) => new TransferredRegistrationNumberInfo(info.Id, pair.Value.Id, pair.Value.TransferredQuantity));

			EnumerableChanges<TransferredRegistrationNumberInfo> registrationNumberInfoChanges =
						currentQuantities
						.Where(x => x.TransferredRegistrationNumberQuantityMap.Count > 0)
						.SelectMany(
							x => x.TransferredRegistrationNumberQuantityMap,
							(info, pair) => new TransferredRegistrationNumberInfo(info.Id, pair.Value.Id, pair.Value.TransferredQuantity))
						.DetermineChangesFrom(originalRegistrationNumberInfos, x => (x.ItemTemplateId, x.Id));

			List<TransferredRegistrationNumberInfo> transferredRegistrationNumberInfos = new List<TransferredRegistrationNumberInfo>();

			foreach (TransferredRegistrationNumberInfo info in registrationNumberInfoChanges.NewItems.Where(info => info.TransferredQuantity != 0))
			{
				transferredRegistrationNumberInfos.Add(new TransferredRegistrationNumberInfo(info.ItemTemplateId, info.Id, info.TransferredQuantity));
			}

			foreach (UpdatedEnumerableItem<TransferredRegistrationNumberInfo, TransferredRegistrationNumberInfo> updatedItem in registrationNumberInfoChanges.UpdatedItems)
			{
				decimal differenceMap = updatedItem.Current.TransferredQuantity - updatedItem.Original.TransferredQuantity;
				if (differenceMap != 0)
				{
					transferredRegistrationNumberInfos.Add(new TransferredRegistrationNumberInfo(updatedItem.Current.ItemTemplateId, updatedItem.Current.Id, differenceMap));
				}
			}

			foreach (TransferredRegistrationNumberInfo info in registrationNumberInfoChanges.RemovedItems.Where(i => i.TransferredQuantity != 0))
			{
				transferredRegistrationNumberInfos.Add(new TransferredRegistrationNumberInfo(info.ItemTemplateId, info.Id, -info.TransferredQuantity));
			}

			Mvx.IoCProvider.Resolve<RegistrationNumberTransferredItemQuantityCache>().Cache = transferredRegistrationNumberInfos.GroupBy(x => x.ItemTemplateId)
																																	.ToDictionary(x => x.Key,
																			infos => infos.GroupBy(x => x.Id).ToDictionary(x => x.Key, group => group.Sum(x => x.TransferredQuantity)));
		}

		/// <summary>
		/// Builds current totals per template, counting a null quantity as 0. For templates with
		/// registration numbers it also totals per number, with a null number grouped under
		/// Guid.Empty. Example: A qty 2 with R1, A qty 3 with R1, A qty 1 without a number gives A
		/// = 6 with {R1: 5, Empty: 1}. Subclass hooks then adjust the totals.
		/// </summary>
		private List<TransferredItemTemplateInfo> ComputeTransferredItemTemplateQuantityDifferences()
		{
			List<TransferredItemTemplateInfo> transferredItemTemplateInfos = Data.Items.Where(i => i.ItemTemplateGuid.HasValue).GroupBy(i => i.ItemTemplateGuid.Value)
																						.Select(g=> new TransferredItemTemplateInfo(g.Key, g.Sum(i => i.Quantity.GetValueOrDefault()),
							g.OfType<IRegistrationNumberSupport>().Where(x => x.ItemTemplateRegistrationNumberType.HasRegistrationNumber())
	.GroupBy(x => x.RegistrationNumberGuid.GetValueOrDefault()).Select(group => new TransferredRegistrationNumberInfo(group.Key,
																						group.Sum(x => x.Quantity.GetValueOrDefault())))
.ToDictionary(x => x.Id))).ToList();

			UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(Data, transferredItemTemplateInfos);
			DecreaseTransferredItemTemplateQuantityByNotAffectingStockMovement(Data, transferredItemTemplateInfos);

			return transferredItemTemplateInfos;
		}

		/// <summary>
		/// Hook for reservations from received orders; the base leaves totals unchanged.
		/// </summary>
		protected virtual void UpdateTransferredItemTemplateQuantityByReceivedOrderWithReservation(TDocument document, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
		{ }

		protected virtual void DecreaseTransferredItemTemplateQuantityByNotAffectingStockMovement(TDocument document, List<TransferredItemTemplateInfo> transferredItemTemplateInfos)
		{ }

		/// <summary>
		/// Looks up the line's own quantity at edit start by item Guid; lines added since then, and
		/// lines without a template, give 0.
		/// </summary>
		public decimal GetOriginalTransferredItemTemplateQuantity(TDocumentItem documentItem)
		{
			if (documentItem.ItemTemplateGuid == null)
			{
				return 0;
			}

			return originalDocumentItemQuantityList.FirstOrDefault(x => x.Guid == documentItem.Guid)?.Quantity ?? 0;
		}

		/// <summary>
		/// Sums every baseline line with the same template and registration number. Example: two
		/// original lines of template A with batch B1, quantities 2 and 3, give 5.
		/// </summary>
		public decimal GetOriginalTransferredRegistrationNumberQuantity(TDocumentItem documentItem)
		{
			if (documentItem is IRegistrationNumberSupport registrationNumberSupport is false)
			{
				return 0;
			}

			return originalDocumentItemQuantityList
					.Where(x => x.ItemTemplateGuid == documentItem.ItemTemplateGuid &&
								x.RegistrationNumberId == registrationNumberSupport.RegistrationNumberGuid)
					.Sum(x => x.Quantity ?? 0);
		}

		/// <summary>
		/// Async void message handler: transfer is deferred until the view is visible, so dialogs
		/// it shows can appear.
		/// </summary>
		private async void OnItemTemplatesTransferred(ItemTemplateMessage multiPickerMessage)
		{
			await RegisterEventForProcessingAfterViewAppeared(() => TransferItemTemplates(multiPickerMessage));
		}

		/// <summary>
		/// Builds items from the picked templates. Templates with registration numbers go through
		/// the transfer service, which may return several results; others use the item factory.
		/// Each result may merge into an existing line or expand complet or suite children. New
		/// lines are appended after the highest Order. Example: max Order 4 and two new lines give
		/// 5 and 6. AppException messages are shown as they are; other errors are logged and shown
		/// with a generic message.
		/// </summary>
		private async Task TransferItemTemplates(ItemTemplateMessage multiPickerMessage)
		{
			try
			{
				if (multiPickerMessage?.Items is null || multiPickerMessage.ParentGuid != Data.Guid)
				{
					return;
				}

				var factory = new TDocumentFactory().GetItemFactory();

				List<DocumentItemFromItemTemplateResult<TDocumentItem>> documentItemFromItemTemplateResults = new List<DocumentItemFromItemTemplateResult<TDocumentItem>>();

				foreach (TransferredItemTemplateInfo item in multiPickerMessage.Items)
				{
					if (item.Entity == null)
					{
						continue;
					}

					if (item.Entity.RegistrationNumberType.HasRegistrationNumber())
					{
						var results = Mvx.IoCProvider.Resolve<IRegistrationNumberTransferToDocumentService>().TransferItemTemplateWithRegistrationNumberToDocument<TDocument,TDocumentItem>(item, factory, Data);
						foreach (var result in results)
						{
							documentItemFromItemTemplateResults.AddRange(await GroupTransferredItemsIfAllowedAndHandleCompleteOrSuite(multiPickerMessage, result, item, factory));
						}
					}
					else
					{
						var result = factory.InstantiateFromItemTemplate(item, Data, ItemsViewModel.SellingPricePicker.SelectedSellingPrice);
						documentItemFromItemTemplateResults.AddRange(await GroupTransferredItemsIfAllowedAndHandleCompleteOrSuite(multiPickerMessage, result, item, factory));
					}
				}

				Data.Items ??= new List<TDocumentItem>();

				await ProcessResultsAndShowMessageIfNeeded(documentItemFromItemTemplateResults);

				// Lines merged into existing ones are not in the result list, so only new lines
				// get Order values.
				int maxOrder = Data.Items.Any() ? Data.Items.Max(x => x.Order) : 0;
				foreach (TDocumentItem documentItem in documentItemFromItemTemplateResults.Select(result => result.DocumentItem))
				{
					maxOrder++;
					documentItem.Order = maxOrder;
					Data.Items.Add(documentItem);
				}

				ItemsViewModel.ChangeDocumentItems(Data.Items);
				RecalculateDocumentRecapitulation();
			}
			catch (Exception ex)
			{
				if (!(ex is AppException))
				{
					Core.Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "DocumentViewModel_TransferItemTemplates_transferError"));
				}

				string message = ex is AppException appEx ? appEx.Message : SharedStrings.DocumentItemTemplateTransferError;
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, message);
			}
		}

		/// <summary>
		/// When grouping is off or no existing line matches, the result is kept as a new line;
		/// otherwise its quantity has already been added to the matching line. Complet and suite
		/// children are transferred in both cases, attached to the item's Guid.
		/// </summary>
		private async Task<IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>>> GroupTransferredItemsIfAllowedAndHandleCompleteOrSuite(ItemTemplateMessage multiPickerMessage, DocumentItemFromItemTemplateResult<TDocumentItem> documentItemFromItemTemplateResult, TransferredItemTemplateInfo item, DocumentItemFactory<TDocument, TDocumentItem> factory)
		{
			List<DocumentItemFromItemTemplateResult<TDocumentItem>> result = new List<DocumentItemFromItemTemplateResult<TDocumentItem>>();
			if (!App.Session.Company.IsDocumentItemsGroupingAllowed || !CheckAndResolveGroupedItems(documentItemFromItemTemplateResult.DocumentItem))
			{
				result.Add(documentItemFromItemTemplateResult);
			}

			if (!item.Entity.Type.In(new[] { ItemTemplateTypeEnum.Complet, ItemTemplateTypeEnum.Suite }))
			{
				return result;
			}

			result.AddRange(await TransferCompleteOrSuiteChildItems(multiPickerMessage, factory, item, documentItemFromItemTemplateResult.DocumentItem));
			return result;
		}

		public async Task ProcessResultsAndShowMessageIfNeeded(List<DocumentItemFromItemTemplateResult<TDocumentItem>> documentItemFromItemTemplateResults)
		{
			if (documentItemFromItemTemplateResults.Any(x => x.WasVatRateChanged))
			{
				await UserInteractionService.ShowAlertAsync(SharedStrings.VatRateHasBeenChangedCheckDocumentItems);
			}
		}

		/// <summary>
		/// Children are loaded with the selected selling price and inherit the parent's discount.
		/// The relation type marks them as complet or suite components of the transferred line, and
		/// each child may also merge into an existing line.
		/// </summary>
		private async Task<IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>>> TransferCompleteOrSuiteChildItems(ItemTemplateMessage multiPickerMessage, DocumentItemFactory<TDocument, TDocumentItem> factory, TransferredItemTemplateInfo item, TDocumentItem transferredItem)
		{
			IEnumerable<ItemTemplate> itemTemplate = await LoadChildItemTemplates(item.Entity, ItemsViewModel.SellingPricePicker.SelectedSellingPrice?.Guid);
			DocumentItemRelationType relationType = item.Entity.Type == ItemTemplateTypeEnum.Complet ? DocumentItemRelationType.CompletRelation : DocumentItemRelationType.SuiteRelation;
			List<TransferredItemTemplateInfo> transferredItemTemplateInfos = itemTemplate.Select(it => new TransferredItemTemplateInfo(it)).ToList();

			foreach (TransferredItemTemplateInfo transferredItemTemplateInfo in transferredItemTemplateInfos)
			{
				transferredItemTemplateInfo.Entity.DiscountPercentage = item.Entity.DiscountPercentage;
			}

			IEnumerable<DocumentItemFromItemTemplateResult<TDocumentItem>> singleItems = factory.InstantiateCompleteOrSuitItemsFromItemTemplate(item, Data, relationType, transferredItem.Guid, transferredItemTemplateInfos,
				ItemsViewModel.SellingPricePicker.SelectedSellingPrice).Where(result => !App.Session.Company.IsDocumentItemsGroupingAllowed || !CheckAndResolveGroupedItems(result.DocumentItem));
			return singleItems;
		}

		/// <summary>
		/// Merges into the first existing line that CanGroupItems accepts: the quantity is added,
		/// the Quantity validation attributes are checked, and price and VAT are recalculated using
		/// the session rate whose VatSort equals the line's RateVAT. Validation or calculation
		/// failure throws an AppException, which TransferItemTemplates shows to the user.
		/// </summary>
		private bool CheckAndResolveGroupedItems(TDocumentItem documentItem)
		{
			if (Data.Items != null && Data.Items.Any())
			{
				TDocumentItem duplicitDocumentItem = Data.Items.FirstOrDefault(x => CanGroupItems(x, documentItem));

				if (duplicitDocumentItem is null)
				{
					return false;
				}

				duplicitDocumentItem.Quantity += documentItem.Quantity;

				if (documentItem.ItemTemplateType == (int)ItemTemplateTypeEnum.Suite || documentItem.ItemTemplateType == (int)ItemTemplateTypeEnum.Complet)
				{
					// For suites and complets, the new item takes the existing line's Guid. Child
					// components that reference it then attach to the merged line.
					documentItem.Guid = duplicitDocumentItem.Guid;
				}

				ValidationContext validationContext = new ValidationContext(duplicitDocumentItem) { MemberName = nameof(duplicitDocumentItem.Quantity) };
				List<ValidationResult> validationResults = new List<ValidationResult>();

				if (!Validator.TryValidateProperty(duplicitDocumentItem.Quantity, validationContext, validationResults))
				{
					throw new AppException("MphDocumentItemRecalculationError", validationResults[0].ErrorMessage);
				}

				VatRateItem rateVat = App.Session.VatRateItems.FirstOrDefault(x => x.VatSort == duplicitDocumentItem.RateVAT);

				if (!DocumentItemCalculationServiceProvider.Instance.CreateDocumentItemCalculationService<TDocument, TDocumentItem>(Data)
														.CalculateAndSetDocumentItemPriceAndVat(duplicitDocumentItem, rateVat).IsOk)
				{
					throw new AppException("MphDocumentItemRecalculationError", SharedStrings.ErrorCantCalculate);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Lines group only when ten identifying fields match. With registration numbers, lines
		/// whose types are both unsupported or both without numbers keep that result. Otherwise
		/// only batches qualify: same batch, or both unset. Example: B1 with B1 groups; B1 with B2
		/// does not. Any other registration-number type never groups.
		/// </summary>
		protected virtual bool CanGroupItems(TDocumentItem firstItem, TDocumentItem secondItem)
		{
			bool canGroupItemsResult = (firstItem.ItemTemplateGuid == secondItem.ItemTemplateGuid
										&& firstItem.ParentItemGuid == secondItem.ParentItemGuid
										&& firstItem.RelationType == secondItem.RelationType
										&& firstItem.Code == secondItem.Code
										&& firstItem.Text == secondItem.Text
										&& firstItem.Unit == secondItem.Unit
										&& firstItem.UnitPrice == secondItem.UnitPrice
										&& firstItem.ItemTemplateType == secondItem.ItemTemplateType
										&& firstItem.RateVAT == secondItem.RateVAT
										&& firstItem.DiscountPercentage == secondItem.DiscountPercentage);

			if (firstItem is IRegistrationNumberSupport firstRegistrationNumberSupport
				&& secondItem is IRegistrationNumberSupport secondRegistrationNumberSupport)
			{
				if ((firstRegistrationNumberSupport.ItemTemplateRegistrationNumberType.NotIn(DocumentService.SupportedRegistrationNumberTypes)
					&& secondRegistrationNumberSupport.ItemTemplateRegistrationNumberType.NotIn(DocumentService.SupportedRegistrationNumberTypes))
					|| (firstRegistrationNumberSupport.ItemTemplateRegistrationNumberType.IsWithoutRegistrationNumber()
						&& secondRegistrationNumberSupport.ItemTemplateRegistrationNumberType.IsWithoutRegistrationNumber()))
				{
					return canGroupItemsResult;
				}

				if (canGroupItemsResult &&
					firstRegistrationNumberSupport.ItemTemplateRegistrationNumberType.IsBatch()
					&& secondRegistrationNumberSupport.ItemTemplateRegistrationNumberType.IsBatch())
				{
					if (firstRegistrationNumberSupport.RegistrationNumberGuid == secondRegistrationNumberSupport.RegistrationNumberGuid)
					{
						canGroupItemsResult = true;
					}
					else
					{
						canGroupItemsResult = firstRegistrationNumberSupport.RegistrationNumberGuid.IsNullOrEmpty()
											  && secondRegistrationNumberSupport.RegistrationNumberGuid.IsNullOrEmpty();
					}
				}
				else
				{
					canGroupItemsResult = false;
				}
			}

			return canGroupItemsResult;
		}

		private async Task<IEnumerable<ItemTemplate>> LoadChildItemTemplates(ItemTemplate itemTemplate, Guid? selectedSellingPriceGuid)
		{
			return await Mvx.IoCProvider.Resolve<ItemTemplateService>().GetItemTemplateChildrenWithSellingPriceAsync(itemTemplate.Guid, selectedSellingPriceGuid);
		}

		/// <summary>
		/// Async void handler that defers the edit until the view is visible.
		/// </summary>
		private async void OnItemChanged(MultiPickerMessage<TDocumentItem> message)
		{
			await RegisterEventForProcessingAfterViewAppeared(() => HandleItemChange(message));
		}

		/// <summary>
		/// Applies an item edited on the item screen. Outside edit mode the main action runs first,
		/// which switches into edit mode. A cached item replaces the line at the given position.
		/// Otherwise the item replaces the line with the same Guid, or is appended when its Guid is
		/// empty or not found. Totals are recalculated with additional data afterwards.
		/// </summary>
		private async Task HandleItemChange(MultiPickerMessage<TDocumentItem> multiPickerMessage)
		{
			try
			{
				if (multiPickerMessage?.Items is null || multiPickerMessage.ParentGuid != Data.Guid || Data.Items == null)
				{
					return;
				}

				if (!IsInEditMode)
				{
					MainFabCommand.Execute();
				}

				if (multiPickerMessage.FromStaticCache)
				{
					Data.Items[multiPickerMessage.Position] = NavigationStaticCache.CachedObject as TDocumentItem;
					NavigationStaticCache.CachedObject = null;
					ItemsViewModel.ChangeDocumentItemFromCache(Data.Items[multiPickerMessage.Position], multiPickerMessage.Position);
					NavigationStaticCache.CachedObject = null;
				}
				else
				{
					TDocumentItem item = multiPickerMessage.Items.First();

					if (item is null)
					{
						return;
					}

					int index = Data.Items.FindIndex(x => x.Guid == item.Guid);

					if (index > -1 && item.Guid != Guid.Empty)
					{
						Data.Items[index] = item;
					}
					else
					{
						Data.Items.Add(item);
					}

					ItemsViewModel.ChangeDocumentItem(item);
				}

				RecalculateDocumentRecapitulationWithAdditionalData();
			}
			catch (Exception ex)
			{
				Core.Logging.LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "DocumentViewModel_HandleItemChange_error"));
				await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.DocumentItemEditError);
			}
		}

		/// <summary>
		/// Hook after an item is removed; the base does nothing.
		/// </summary>
		public virtual Task OnDocumentItemDeleted(TDocumentItem item)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Same rule as CheckIfIsVatViewModelAllowed, but Data.Items must not be null.
		/// </summary>
		public virtual bool IsDocumentInVatPayerMode()
		{
			if (App.Session.Company.PayerType == PayerTypeEnum.VatPayer)
			{
				return true;
			}

			return Data.Items.Any(x => x.ReverseCharge || x.RateVAT != 0);
		}

		/// <summary>
		/// Zeroes every total field, including the foreign-currency totals when the document
		/// supports them.
		/// </summary>
		protected void ClearDocumentPrices()
		{
			Data.Price = 0m;
			Data.PriceHigh = 0m;
			Data.PriceHighVAT = 0m;
			Data.PriceLow = 0m;
			Data.PriceLowVAT = 0m;
			Data.PriceThird = 0m;
			Data.PriceThirdVAT = 0m;
			Data.TotalPriceWithVAT = 0m;
			Data.RoundingAmount = 0m;

			if (Data is IForeignCurrencyDocument foreignCurrencyDocument)
			{
				foreignCurrencyDocument.TotalPriceInForeignCurrency = 0m;
				foreignCurrencyDocument.TotalPriceWithoutRoundingInForeignCurrency = 0m;
				foreignCurrencyDocument.RoundingAmountInForeignCurrency = 0m;
			}
		}

		/// <summary>
		/// Restores the previous value on dispose rather than false, so nested scopes work: an
		/// inner scope ending inside an outer one keeps suppression on.
		/// </summary>
		protected UsingBlockExecutionHandler DoWithRecapitulationCalculationSuppressed()
		{
			bool originalValue = IsRecapitulationCalculationSuppressed;
			IsRecapitulationCalculationSuppressed = true;

			return new UsingBlockExecutionHandler(() => IsRecapitulationCalculationSuppressed = originalValue);
		}

		public bool SkipDocumentAndVatRoundingUpdate { get; private set; }

		/// <summary>
		/// Always resets to false afterwards, even when the flag was already true before the call,
		/// so this is not nesting-aware.
		/// </summary>
		public void ExecuteAndSkipDocumentAndVatRoundingUpdate(Action codeBlock)
		{
			SkipDocumentAndVatRoundingUpdate = true;
			try
			{
				codeBlock();
			}
			finally
			{
				SkipDocumentAndVatRoundingUpdate = false;
			}
		}

		/// <summary>
		/// Each subscription is made only while its token is null, so calling this again adds no
		/// duplicate handlers.
		/// </summary>
		protected override void SubscribeMessageHandlers()
		{

			base.SubscribeMessageHandlers();

			if (onItemTemplatesTransferredTokenSubscriptionToken == null)
			{
				onItemTemplatesTransferredTokenSubscriptionToken = Messenger.Subscribe<ItemTemplateMessage>(OnItemTemplatesTransferred);
			}

			if (onItemChangedSubscriptionToken == null)
			{
				onItemChangedSubscriptionToken = Messenger.Subscribe<MultiPickerMessage<TDocumentItem>>(OnItemChanged);
			}

			if (OnDocumentDeliverySubscriptionToken == null)
			{
				OnDocumentDeliverySubscriptionToken = Messenger.Subscribe<ItemChangedMessage<SyncableEntityBase>>(OnDocumentDelivery);
			}

			if (onForceOnlineSaveSubscriptionToken == null)
			{
				onForceOnlineSaveSubscriptionToken = Messenger.Subscribe<ForceOnlineSaveMessage>(forceOnlineSave =>
				{
					ForceOnlineSaving(forceOnlineSave.Message);
				});
			}
		}

		/// <summary>
		/// Disposing a token ends its subscription; the fields are set back to null so a later
		/// SubscribeMessageHandlers subscribes again.
		/// </summary>
		protected override void UnsubscribeMessageHandlers()
		{
			onItemTemplatesTransferredTokenSubscriptionToken?.Dispose();
			onItemTemplatesTransferredTokenSubscriptionToken = null;

			onListItemBusinessPartnerMessageSubscriptionToken?.Dispose();
			onListItemBusinessPartnerMessageSubscriptionToken = null;

			onItemChangedSubscriptionToken?.Dispose();
			onItemChangedSubscriptionToken = null;

			OnDocumentDeliverySubscriptionToken?.Dispose();
			OnDocumentDeliverySubscriptionToken = null;

			base.UnsubscribeMessageHandlers();
		}

		/// <summary>
		/// Per-line quantities and registration numbers captured in OnAfterEditModeTurnedOn; read
		/// by the GetOriginal methods.
		/// </summary>
		private List<DocumentItemQuantity> originalDocumentItemQuantityList = new List<DocumentItemQuantity>();
	}
}
