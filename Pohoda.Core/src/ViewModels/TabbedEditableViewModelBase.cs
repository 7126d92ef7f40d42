/*
 * Base for tabbed, editable detail screens. The Data setter moves the PropertyChanged subscription
 * to the new record. It then notifies child tabs through the abstract NotifyChildren and
 * NotifyChildrenDataProperty, which derived classes implement to reach their tab view models.
 * Prepare stores the parent Guid and, on request, restores a crash backup of unsaved data.
 * InitializeAsync then creates a new concept entity unless data was restored. The main FAB command
 * wraps MainFabActionAsync with an edit-rights check, a precondition hook, the saving flag, error
 * logging with dialogs and an "EntitySaved" event. Validation results are flattened into an Errors
 * dictionary keyed by member name.
 */
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.Extensions;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.Services.Settings;
using Pohoda.Core.Services.UserCompanyRightsCheck;
using Pohoda.Core.ViewModels.InitParameters;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;
using Velsara.Common.Exceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Pohoda.Core.ViewModels
{
    public abstract class TabbedEditableViewModelBase<TData, TInitParameter> : ViewModelBase<TInitParameter>, IEditableDetailViewModel
        where TData : RecordBase, new()
        where TInitParameter : DetailViewModelInitParameterBase, new()
    {
        protected Guid ParentGuid;
        /// <summary>
        /// Not created in this class; derived code must assign it before anything reads its Token.
        /// </summary>
        protected CancellationTokenSource MainFabCommandTokenSource;
        /// <summary>
        /// When true, InitializeAsync keeps the restored Data instead of creating a new entity.
        /// </summary>
        protected bool IsRestoredFromBundle = false;

        private TData data;
        private IParentViewModelProvider parentViewModelProvider;
        private Dictionary<string, string> errors;
        private bool isSavingInProgress;
        private bool isConcept;

        public Action NotifyErrorAction { get; set; }

        public Action<int> ActivateTabAction { get; set; }

        public TData Data
        {
            get => data;
            set
            {
                // Unsubscribing from the old record means edits to a replaced record no longer
                // reach the children.
                if (data != null)
                {
                    data.PropertyChanged -= _data_PropertyChanged;
                }

                data = value;

                if (data != null)
                {
                    data.PropertyChanged += _data_PropertyChanged;
                }

                // Runs on every assignment, null included, in this order: old-info hook, child
                // notification, then the Data change notification.
                LoadOldInfo();
                NotifyChildren(new ParentDataObjectChanged(this));
                RaisePropertyChanged(() => Data);
            }
        }

        public Dictionary<string, string> Errors
        {
            // Created on first read, so Errors never returns null.
            get => errors ?? (errors = new Dictionary<string, string>());
            set
            {
                errors = value;
                RaisePropertyChanged(() => Errors);
            }
        }

        public bool IsSavingInProgress
        {
            get => isSavingInProgress;
            protected set
            {
                // Assigning the current value returns early and raises no notification.
                if (isSavingInProgress == value)
                {
                    return;
                }

                isSavingInProgress = value;
                RaisePropertyChanged(() => IsSavingInProgress);
            }
        }

        public bool IsConcept
        {
            get
            {
                return isConcept;
            }
            protected set
            {
                if (isConcept == value)
                {
                    return;
                }
                isConcept = value;
                RaisePropertyChanged(() => IsConcept);
            }
        }

        /// <summary>
        /// Resolved from the IoC container on first access and then cached.
        /// </summary>
        private IParentViewModelProvider ParentViewModelProvider => parentViewModelProvider ?? (parentViewModelProvider = Mvx.IoCProvider.Resolve<IParentViewModelProvider>());

        protected abstract Task CreateNewEntityAsync();

        protected abstract void NotifyChildren(ParentDataObjectChanged message);

        protected abstract void NotifyChildrenDataProperty(ParentDataChanged message);

        protected virtual void LoadOldInfo()
        {
        }

        protected virtual void _data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyChildrenDataProperty(new ParentDataChanged(this, e.PropertyName));
        }

        protected virtual void PrepareProperties()
        {
            // Prepare calls this after base.Prepare, which is where InitParameters is expected to
            // be set.
            ParentGuid = InitParameters.ParentGuid;
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            // Restored data is kept as is. Otherwise the screen is marked as an unsaved concept
            // and the subclass creates the entity.
            if (IsRestoredFromBundle == false)
            {
                IsConcept = true;
                await CreateNewEntityAsync();
            }
        }

        protected virtual void RestoreStateWhenModified(IMvxBundle bundle)
        {
            // A missing or null "Data" value leaves the state unchanged, and IsRestoredFromBundle
            // stays false.
            var newData = bundle.ReadValue<TData>("Data");
            if (newData is null)
            {
                return;
            }

            Data = newData;
            IsRestoredFromBundle = true;
        }

        private void RestoreDataAfterAppCrash()
        {
            var backup = SettingsProvider.CompanySettings.GetApplicationUnsavedDataBackup();
            // The backup applies only when its stored type name resolves to exactly this runtime
            // type. Any other backup is left in place.
            if (backup?.ViewModelTypeName == null || Type.GetType(backup.ViewModelTypeName) != GetType())
            {
                return;
            }

            // Cleared before RestoreState runs, so this backup is consumed at most once.
            SettingsProvider.CompanySettings.ClearApplicationStateBackup();
            RestoreState(new MvxBundle(backup.Data));
        }

        public void NotifyErrorEvent()
        {
            NotifyErrorAction?.Invoke();
        }

        public override void Prepare(TInitParameter parameters)
        {
            base.Prepare(parameters);

            PrepareProperties();

            if (parameters.IsDataRestoreRequested)
            {
                RestoreDataAfterAppCrash();
            }
        }

        protected virtual Task<bool> CheckCanExecuteMainFabAction()
        {
            return Task.FromResult(true);
        }

        public virtual Task MainFabActionAsync()
        {
            return Task.CompletedTask;
        }

        public virtual ICommand MainFabCommand
        {
            get
            {
                // Each read of the getter returns a new command object.
                return new MvxAsyncCommand(MainFabActionSafeAsync);
            }
        }

        protected async Task MainFabActionSafeAsync()
        {
            try
            {
                // Concepts, meaning new records not yet saved, skip the edit-rights check.
                // Existing records must pass CanEditEntity.
                if (IsConcept == false && await Mvx.IoCProvider.Resolve<IUserCompanyRightsCheckService>().CanEditEntity() == false)
                {
                    return;
                }

                if (await CheckCanExecuteMainFabAction() == false)
                {
                    return;
                }

                // Set only after both checks pass. The finally block resets it even on the early
                // returns.
                IsSavingInProgress = true;
                await MainFabActionAsync();
            }
            catch (AppException ex)
            {
                // WasLogged keeps an AppException from being logged twice. Its message is shown
                // after two blank lines.
                if (ex.WasLogged == false)
                {
                    LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.MainFabActionSafeAsync"));
                    ex.WasLogged = true;
                }
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.UnexpectedErrorWhenSavingEntity + Environment.NewLine + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.MainFabActionSafeAsync"));
                // For other exceptions the user sees only the generic text, not ex.Message.
                await UserInteractionService.ShowAlertDialogAsync(SharedStrings.Error, SharedStrings.UnexpectedErrorWhenSavingEntity);
            }
            finally
            {
                IsSavingInProgress = false;

                // Because this is in finally, "EntitySaved" is logged on every run, including
                // early returns and failures.
                LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("EntitySaved")
                                 .WithEventProperty("AgendaType", typeof(TData).Name));
            }
        }

        protected virtual async Task<bool> ValidateEntity(List<ValidationResult> results)
        {
            // Checks every DataAnnotations attribute on Data and fills results with the failures.
            // It returns true when there are none.
            return Validator.TryValidateObject(Data, new ValidationContext(Data), results, validateAllProperties: true);
        }

        public void AttachErrors(IEnumerable<ValidationResult> results)
        {
            Dictionary<string, string> errorsDictionary = Errors;

            // The lazy query checks the dictionary while entries are being added, so each member
            // name keeps only its first message. Example: if two results both name "Title", only
            // the first one's ErrorMessage is stored.
            foreach (var (result, name) in results
                                            .SelectMany(result => result.MemberNames
                                                                        .Where(name => !errorsDictionary.ContainsKey(name))
                                                                        .Select(name => (result, name))))
            {
                errorsDictionary.Add(name, result.ErrorMessage);
            }

            // Nested results are attached after the top-level ones, so a top-level message wins
            // when both name the same member.
            foreach (var compositeResult in results.OfType<CompositeValidationResult>())
            {
                AttachErrors(compositeResult.Results);
            }

            // Assigning the same dictionary back goes through the setter, which raises the Errors
            // change notification.
            Errors = errorsDictionary;
        }
    }
}
