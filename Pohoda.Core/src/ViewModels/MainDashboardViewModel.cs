/*
 * Empty view model that takes a NavigationParentItemDetail parameter and adds nothing to its base.
 */
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels
{
    public class MainDashboardViewModel : ViewModelBase<NavigationParentItemDetail>
    {
        public MainDashboardViewModel()
        {
        }
    }
}
