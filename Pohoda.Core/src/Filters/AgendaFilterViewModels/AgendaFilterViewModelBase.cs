/*
 * Provides the shared flow of agenda filter screens. On initialization a subclass first creates
 * its section view models, then CreateFilters collects them into Filters and a property change is
 * raised. FilterModel is loaded lazily from the agenda filter cache by agenda type, which is
 * resolved from the concrete view model type. The use command checks the model, shows an alert on
 * failure, or else stores it, logs an event and closes with an Ok result. The default command
 * replaces the model and asks subclasses to rebind their sections.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Filters.InitParameters;
using Pohoda.Core.Filters.SectionViewModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.InitParameters;
using Velsara.Common.Util;

namespace Pohoda.Core.Filters.AgendaFilterViewModels
{
    public abstract class AgendaFilterViewModelBase<TFilterModel> : ViewModelBase<AgendaFilterViewModelInitParameter>, IMvxViewModelResult<CommonOperationResult>
        where TFilterModel : AgendaFilterModelBase, new()
    {
        #region Private fields

        /// <summary>
        /// This is resolved from the IoC container on first use and then reused.
        /// </summary>
        private Services.IAgendaFilterService<TFilterModel> agendaFilterService;

        private TFilterModel filterModel;
        private List<IFilterSectionViewModel> filters;

        #endregion
        
        #region Properties
        
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
      
        private Services.IAgendaFilterService<TFilterModel> AgendaFilterService => 
            agendaFilterService ??= Mvx.IoCProvider.Resolve<Services.IAgendaFilterService<TFilterModel>>();
        
        public TFilterModel FilterModel
        {
            // On the first read the model comes from the cache for this screen's agenda type.
            // Later reads return the stored instance until the setter or SetDefaultFilter assigns
            // another.
            get => filterModel ??= Mvx.IoCProvider.Resolve<IAgendaFilterCache>().GetAgendaFilterByAgendaType<TFilterModel>(GetAgendaType());
            set => filterModel = value;
        }

        public List<IFilterSectionViewModel> Filters => filters ??= new List<IFilterSectionViewModel>();

        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public IMvxAsyncCommand UseFilterClickCommand => new MvxAsyncCommand(async () => { await ValidateAndSaveFilter(); });
        
        public IMvxCommand SetDefaultFilterClickCommand => new MvxAsyncCommand(async () => { await SetDefaultFilter(); });
        
        #endregion

        #region Methods

        #region Public

        /// <summary>
        /// Replaces the model with a fresh default from the provider for this agenda type and
        /// refreshes its status. It then rebinds the sections, which would otherwise still edit the
        /// old model. Nothing is stored until the use command runs.
        /// </summary>
        protected virtual Task SetDefaultFilter()
        {
            var filterAgendaTypeEnum = GetAgendaType();
            FilterModel = Mvx.IoCProvider.Resolve<Providers.IAgendaFilterProvider<TFilterModel>>().CreateDefaultFilter(filterAgendaTypeEnum);
            FilterModel.SetAgendaFilterStatus();
            ReloadFilterSectionViewModelFilterStates();

            return Task.CompletedTask;
        }

        #endregion
        
        #region Protected
        
        /// <summary>
        /// The agenda type is keyed by the runtime type of the concrete subclass, so each subclass
        /// maps to its own agenda.
        /// </summary>
        protected virtual FilterAgendaTypeEnum GetAgendaType() => Mvx.IoCProvider.Resolve<Pohoda.Core.Services.FilterAgendaTypeResolver.IFilterAgendaTypeResolver>().GetAgendaTypeByFilterViewModelType(GetType());

        /// <summary>
        /// Returns a copy of the session currencies with a placeholder at index 0. The placeholder
        /// has Guid.Empty and the not-selected text as its code. For example, two session
        /// currencies yield three entries, and the session list itself is not modified.
        /// </summary>
        protected List<Currency> GetCurrencies()
        {
            var currencies = new List<Currency>(App.Session.Currencies);
            var currency = new Currency
            {
                Guid = Guid.Empty,
                Code = SharedStrings.NotSelected
            };
            currencies.Insert(0, currency);
            return currencies;
        }

        /// <summary>
        /// Follows the same placeholder pattern as GetCurrencies, for centres.
        /// </summary>
        protected List<Centre> GetCenters()
        {
            var centres = new List<Centre>(App.Session.Centres);
            var centre = new Centre
            {
                Guid = Guid.Empty,
                Code = SharedStrings.NotSelected
            };
            centres.Insert(0, centre);
            return centres;
        }

        /// <summary>
        /// Follows the same placeholder pattern as GetCurrencies, for activities.
        /// </summary>
        protected List<Activity> GetActivities()
        {
            var activities = new List<Activity>(App.Session.Activities);
            var activity = new Activity
            {
                Guid = Guid.Empty,
                Code = SharedStrings.NotSelected
            };
            activities.Insert(0, activity);
            return activities;
        }

        protected virtual List<IFilterSectionViewModel> CreateFilters()
        {
            return new List<IFilterSectionViewModel>();
        }

        protected virtual CommonOperationResult CheckFilter(TFilterModel filter)
        {
            return CommonOperationResult.Ok();
        }

        protected abstract void ReloadFilterSectionViewModelFilterStates();

        #endregion

        #region PrivateProtected

        /// <summary>
        /// Subclasses create their sections before CreateFilters reads them; in the reverse order
        /// the list would receive nulls. AddRange appends, so a second run would duplicate the
        /// entries.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            
            await InitializeFilterViewModel();

            Filters.AddRange(CreateFilters());
            await RaisePropertyChanged(nameof(Filters));
        }
        
        protected abstract Task InitializeFilterViewModel();

        #endregion
        
        #region Private

        private async Task ValidateAndSaveFilter()
        {
            // Validation runs against the current model. On an error only the message is shown and
            // the screen stays open.
            var checkFilters = CheckFilter(FilterModel);
            if (!checkFilters.IsOk)
            {
                await UserInteractionService.ShowAlertAsync(checkFilters.Message);
                return;
            }
            
            await SaveFilterAndCloseSelf();
        }

        private async Task SaveFilterAndCloseSelf()
        {
            // The hook runs before the status is recomputed, so any changes a subclass makes there
            // are reflected in the status and the stored model.
            BeforeSave();
            
            FilterModel.SetAgendaFilterStatus();
            await AgendaFilterService.InsertOrUpdateAgendaFilter(FilterModel, GetAgendaType());
            
            // The "G" format logs the agenda type as its enum name.
            LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("SearchFilterUsed_Main").WithEventProperty("AgendaType", GetAgendaType().ToString("G")));
  
            // The caller receives an Ok result only after the store has completed.
            await NavigationService.Close(this, CommonOperationResult.Ok());
        }

        protected virtual void BeforeSave()
        {
            
        }

        #endregion

        #region Lifecycle

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // This is called before the base teardown and passes on whether the view is finishing.
            this.CancelCloseCompletionSourceWhenViewDestroyed(viewFinishing);
            
            base.ViewDestroy(viewFinishing);
        }

        #endregion

        #endregion
    }
}
