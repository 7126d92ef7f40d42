// Stands in for MvvmCross: a main-thread dispatcher over a platform's "run on main thread" call.
// With no UI thread (off a device) the work runs on the calling thread.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public abstract class MvxMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public abstract bool IsOnMainThread { get; }

        /// <summary>Runs the action on the main thread; the platform half overrides this.</summary>
        public abstract bool RequestMainThreadAction(Action action, bool maskExceptions = true);

        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
            {
                Run(action, maskExceptions);
                return Task.CompletedTask;
            }

            var completion = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
            RequestMainThreadAction(() =>
            {
                try
                {
                    action();
                    completion.TrySetResult(null);
                }
                catch (Exception e) when (maskExceptions)
                {
                    Masked(e);
                    completion.TrySetResult(null);
                }
                catch (Exception e)
                {
                    completion.TrySetException(e);
                }
            }, false);
            return completion.Task;
        }

        public async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            Task started = null;
            await ExecuteOnMainThreadAsync(() => { started = action(); }, maskExceptions).ConfigureAwait(false);
            if (started == null)
            {
                return;
            }

            try
            {
                await started.ConfigureAwait(false);
            }
            catch (Exception e) when (maskExceptions)
            {
                Masked(e);
            }
        }

        private static void Run(Action action, bool maskExceptions)
        {
            try
            {
                action();
            }
            catch (Exception e) when (maskExceptions)
            {
                Masked(e);
            }
        }

        /// <summary>As MvvmCross does, a masked exception is logged (here to the standard error).</summary>
        private static void Masked(Exception e) => Console.Error.WriteLine("MvxMainThreadAsyncDispatcher: exception masked " + e);
    }
}
