using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.BusyActionActivator
{
    /// <summary>
    /// Works like a queue. Supports nested calls.
    /// </summary>
    public interface IBusyActionActivatorService
    {
        /// <summary>
        /// Calls nest: each StartBusyAction needs a matching FinishBusyAction.
        /// </summary>
        void StartBusyAction();
        void StartBusyActionWithDelay();
        void FinishBusyAction();

        /// <summary>
        /// Returns a service bound to the given view model.
        /// </summary>
        IBusyActionActivatorService WithViewModel(IBusyActionSupportViewModel passedViewModel);
    }
}
