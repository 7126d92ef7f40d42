/*
 * Base class for agenda filters. Subclasses supply IsEmpty and IsDefault, and
 * SetAgendaFilterStatus maps them to None, Default or UserSpecified. Every assignment of the
 * status publishes a FilterStatusChangedMessage carrying the model, the value and its runtime
 * type.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;

namespace Pohoda.Core.Filters.AgendaFilterModels
{
    public abstract class AgendaFilterModelBase : PagingFilterModel, IAgendaFilterModel
    {
        private AgendaFilterStatusEnum agendaFilterStatus;

        protected abstract bool IsDefault();

        protected abstract bool IsEmpty();

        public AgendaFilterStatusEnum AgendaFilterStatus
        {
            get => agendaFilterStatus;
            set
            {
                agendaFilterStatus = value;
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new FilterStatusChangedMessage(this, value, GetType()));
            }
        }

        public void SetAgendaFilterStatus()
        {
            // Emptiness is tested first, so a filter that is both empty and default reports None.
            // Only a non-empty filter can reach Default.
            if(IsEmpty())
            {
                AgendaFilterStatus = AgendaFilterStatusEnum.None;

                return;
            }

            if(IsDefault())
            {
                AgendaFilterStatus = AgendaFilterStatusEnum.Default;
                
                return;
            }

            AgendaFilterStatus = AgendaFilterStatusEnum.UserSpecified;
        }
    }
}
