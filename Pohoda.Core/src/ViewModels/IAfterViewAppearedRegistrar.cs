/*
 * Queues a synchronous or asynchronous action to be processed after the view has appeared.
 */
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.ViewModels
{
    public interface IAfterViewAppearedRegistrar
    {
        Task RegisterEventForProcessingAfterViewAppeared(Action action);

        Task RegisterEventForProcessingAfterViewAppeared(Func<Task> action);
    }
}
