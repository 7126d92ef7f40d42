using Android.Views;
using Pohoda.Core.Attributes;
using Pohoda.Core.Filters;
using Pohoda.Core.Util;

namespace Pohoda.Droid.Services
{
    /// <summary>
    /// Shows a list's filter action in the toolbar: hidden where the list cannot be filtered, and
    /// with its own icon once the user has changed the agenda's filter.
    /// </summary>
    [IocRegisterIncludingInterfacesAsSingleton]
    [IocRegisterOnlyAsSelf]
    public class FilterService
    {
        public void DetermineAndSetToolbarFilterIcon(IMenuItem filterMenuItem, bool isFilterable, AgendaFilterStatusEnum agendaFilterStatus)
        {
            if (filterMenuItem == null)
            {
                return;
            }

            filterMenuItem.SetVisible(isFilterable);
            filterMenuItem.SetIcon(agendaFilterStatus == AgendaFilterStatusEnum.UserSpecified
                ? Resource.Drawable.ic_filter_active
                : Resource.Drawable.ic_filter);
        }
    }
}
