/*
 * Holds a current view model that can be replaced for a while. DoWithViewModel installs the new
 * one and returns a handler whose action writes back the value that was current at the time of the
 * call.
 */
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Providers
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class ViewModelContextProvider : IViewModelContextProvider
    {
        public IViewModel CurrentViewModel { get; private set; }

        public UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel)
        {
            var originalCurrentViewModel = this.CurrentViewModel;

            this.CurrentViewModel = viewModel;

            // Restoring writes back the value captured at call time, not the value current when
            // the handler runs.
            return new UsingBlockExecutionHandler(() => this.CurrentViewModel = originalCurrentViewModel);
        }
    }
}
