/*
 * Tracks the current view model; DoWithViewModel returns a using-block handler.
 */
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Providers
{
    public interface IViewModelContextProvider
    {
        IViewModel CurrentViewModel { get; }

        UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel);
    }
}
