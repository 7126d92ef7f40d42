/*
 * Declares one member that returns a UsingBlockExecutionHandler for the given view model.
 */
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.ViewModelServices
{
    public interface ISyncableEntityViewModelService
    {
        UsingBlockExecutionHandler DoWithViewModel(IViewModel viewModel);
    }
}
