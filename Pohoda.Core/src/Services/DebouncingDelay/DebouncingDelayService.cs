/*
 * Debounces callbacks: each call replaces any pending one-shot timer, so only the last callback
 * within the timeout runs, and a lock guards the shared timer field.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.DebouncingDelay
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class DebouncingDelayService : IDebouncingDelayService
    {
        private readonly object delayedActionTimerLock = new object();
        private Timer delayedActionTimer;

        /// <inheritdoc />
        public void DoWithDelay(int timeout, Action callback)
        {
            DoWithDelay(
                timeout,
                () =>
                {
                    callback();
                    return Task.CompletedTask;
                });
        }

        /// <inheritdoc />
        public void DoWithDelay(int timeout, Func<Task> callback)
        {
            lock (this.delayedActionTimerLock)
            {
                if (this.delayedActionTimer != null)
                {
                    this.delayedActionTimer.Dispose();
                    this.delayedActionTimer = null;
                }

                // The Timer(TimerCallback) constructor passes the timer itself as state, which the
                // callback uses to dispose it.
                this.delayedActionTimer = new Timer(o => DelayedActionTimerCallback(o, callback));
                // A period of 0 fires once after timeout ms; for example, calls at 0 and 200 ms
                // with 500 ms run only the second callback, at 700 ms.
                this.delayedActionTimer.Change(timeout, 0);
            }
        }

        private async void DelayedActionTimerCallback(object stateInfo, Func<Task> callback)
        {
            var timer = (Timer)stateInfo;
            lock (this.delayedActionTimerLock)
            {
                timer?.Dispose();
                this.delayedActionTimer = null;
            }

            // on complete
            await callback();
        }
    }
}
