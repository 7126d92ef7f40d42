/*
 * Base class for top-level list screens. On prepare, it schedules a delayed "AgendaGridOpened"
 * analytics event tagged with the entity type name. When an item is opened, it looks up the detail
 * view model type registered for TEntity and builds a fresh init parameter carrying the item's
 * Guid and the editable flag. It then navigates to that detail screen. Any failure along this path
 * is logged and not rethrown.
 */
using MvvmCross;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.ViewModels.InitParameters;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public abstract class RootListViewModelBase<TEntity, TInitParameter> : ListViewModelBase<TEntity, TInitParameter>
        where TEntity : DataMemberWithGuid, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        public override void Prepare(TInitParameter parameters)
        {
            base.Prepare(parameters);
            LogAgendaOpenedEvent();
        }

        private static void LogAgendaOpenedEvent()
        {
            LogProvider.EventLog.LogWithDelay(LoggedEvent.CreateWithIdentification("AgendaGridOpened")
                .WithEventProperty("AgendaType", typeof(TEntity).Name), 2000);
        }

        protected override async Task NavigateToDetail(TEntity entity, bool editable = true)
        {
            try
            {
                Type viewModelType = Mvx.IoCProvider.Resolve<DetailViewModelProvider>().GetDetailViewModelType(typeof(TEntity));

                var parameter = new TInitParameter();
                // Direct cast: TInitParameter must derive from DetailViewModelInitParameterBase or
                // this throws and is only logged.
                var detailParameter = (DetailViewModelInitParameterBase)parameter;
                // A null entity yields Guid.Empty instead of throwing here.
                detailParameter.Guid = entity?.Guid ?? Guid.Empty;

                parameter.Editable = editable;
                await NavigateToAsync(viewModelType, parameter);
            }
            catch (Exception ex)
            {
                // The exception stops here, so the caller's await completes normally even though
                // no navigation happened.
                LogProvider.ErrorLog.LogError(LoggedError.Create(ex, $"{GetType().Name}.NavigateToDetail"));
            }
        }
    }
}
