/*
 * Syncable detail screen that owns child tab view models. Prepare registers it with the parent
 * view model provider, runs base preparation and loads the children. It then starts an analytics
 * event on a background task without awaiting it. OnClosed removes the provider's top entry for
 * this type. The event names the entity type together with the agenda it was opened from, or with
 * itself when opened directly.
 */
using MvvmCross;
using Pohoda.Core.DataModels;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.ParentViewModelProvider;
using Pohoda.Core.ViewModels.Messaging;
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public abstract class TabbedParentViewModel<TEntity, TInitParameter> : SyncableEntityViewModelBase<TEntity, TInitParameter>, IParentViewModel
        where TEntity : SyncableEntityBase, new()
        where TInitParameter : NavigationParentItemDetail, new()
    {
        private IParentViewModelProvider parentViewModelProvider;

        private IParentViewModelProvider ParentViewModelProvider => parentViewModelProvider ?? (parentViewModelProvider = Mvx.IoCProvider.Resolve<IParentViewModelProvider>());

        public override void Prepare(TInitParameter parameters)
        {
            // Registered first, so this view model is already in the provider while base.Prepare
            // and LoadChildrenViewModels run.
            ParentViewModelProvider.AddParentViewModel(this);
            base.Prepare(parameters);
            LoadChildrenViewModels();
            // The task is not awaited, so Prepare returns without waiting for the event.
            Task.Run(LogAgendaOpenedEvent).ConfigureAwait(false);
        }

        private void LogAgendaOpenedEvent()
        {
            try
            {
                var agendaTypeName = typeof(TEntity).Name;

                var lastParentAgenda = ParentViewModelProvider.GetPreviousParentViewModelName();
                var isParentSet = !string.IsNullOrWhiteSpace(lastParentAgenda);
                // Example: with a previous parent "X" and entity type "Y", the property is
                // "Y/NavigatedFromAgendaType:X". With no previous parent, or when the previous
                // parent is "Y", it is "Y/NavigatedFromAgendaType:Y".
                var isDirectlyOpened = !isParentSet || lastParentAgenda == agendaTypeName;

                if (isDirectlyOpened)
                {
                    lastParentAgenda = agendaTypeName;
                }

                var detailAgendaTypeName = $"{typeof(TEntity).Name}" +
                            $"/NavigatedFromAgendaType:{lastParentAgenda}";
                LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification("AgendaDetailOpened")
                                .WithEventProperty("AgendaType", detailAgendaTypeName));
            }
            catch (Exception) //never fail because of analytics
            {
            }
        }

        protected abstract void LoadChildrenViewModels();

        public override void OnClosed()
        {
            // The entry is removed before base.OnClosed runs.
            ParentViewModelProvider.RemoveTopParentViewModel(GetType());

            base.OnClosed();
        }
    }
}
