/*
 * Runs a callback after a timeout, with overloads for synchronous and task-returning callbacks.
 */
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services.DebouncingDelay
{
    public interface IDebouncingDelayService
    {
        void DoWithDelay(int timeout, Action callback);

        void DoWithDelay(int timeout, Func<Task> callback);
    }
}
