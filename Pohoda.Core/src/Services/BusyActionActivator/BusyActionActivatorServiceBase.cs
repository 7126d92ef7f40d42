/*
 * Turns a view model's busy flag on and off, either right away or after a delay. With the delay,
 * short actions finish before any indicator appears. The target view model is the one passed to
 * WithViewModel, or otherwise the current top busy-capable view model, resolved once and cached.
 * StartBusyActionWithDelay and FinishBusyAction share one cancellation token source: finishing
 * cancels any pending delayed start, and each new delayed start cancels the one before it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using Pohoda.Core.Constants;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.CurrentTopViewModelResolver;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;

namespace Pohoda.Core.Services.BusyActionActivator
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class BusyActionActivatorServiceBase : IBusyActionActivatorService
    {
        private IBusyActionSupportViewModel viewModel;

        /// <summary>
        /// Falls back to the top view model only while no view model has been set. Once resolved,
        /// it is kept for the life of this instance.
        /// </summary>
        private IBusyActionSupportViewModel ViewModel =>
            viewModel ??= Mvx.IoCProvider.Resolve<ICurrentTopViewModelResolver>().TopBusyActionSupportViewModel;

        private CancellationTokenSource busyActionCancellationTokenSource = new();

        /// <summary>
        /// Call this before starting, so the flag is set on the given view model rather than the
        /// top one; returns this for chaining.
        /// </summary>
        public IBusyActionActivatorService WithViewModel(IBusyActionSupportViewModel passedViewModel)
        {
            viewModel = passedViewModel;
            return this;
        }

        public void StartBusyAction()
        {
            SetBusyAction(true);
        }

        public void StartBusyActionWithDelay()
        {
            // Cancels any earlier pending start, so only the latest delayed start can fire. A
            // fresh source is then needed because a cancelled one stays cancelled.
            busyActionCancellationTokenSource.Cancel();
            busyActionCancellationTokenSource = new CancellationTokenSource();
            SetIsBusyActionRunningDelayed(busyActionCancellationTokenSource.Token);
        }

        private void SetIsBusyActionRunningDelayed(CancellationToken token)
        {
            // https://stackoverflow.com/questions/31983679/how-to-delay-the-action-in-taskfactory-startnew

            var waitForBusyIndicationTask = Task.Run(async () => await Task.Delay(DelayConstants.IsBusyActionRunningCancellationDelay, token), token)
                .ContinueWith(_ =>
                {
                    // Covers a FinishBusyAction that lands after the delay has elapsed but before
                    // this body runs. The throw turns this continuation into a cancelled task, so
                    // the flag is not switched on late.
                    token.ThrowIfCancellationRequested();
                    StartBusyAction();
                }, token, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);

            // Runs when the delay or the check above was cancelled, and makes sure the flag ends
            // up false.
            waitForBusyIndicationTask.ContinueWith(_ => SetBusyAction(false), TaskContinuationOptions.OnlyOnCanceled);
            // Runs if the continuation throws for a reason other than cancellation, for example
            // while setting the flag. It clears busy state, then logs the exception.
            waitForBusyIndicationTask.ContinueWith(task =>
            {
                FinishBusyAction();
                LogProvider.ErrorLog.LogError(
                    LoggedError.Create(task.Exception, GetType().Name + ".SetIsBusyActionRunningDelayed"));
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        public void FinishBusyAction()
        {
            // Cancelling first stops a pending delayed start. For example, an action that finishes
            // before DelayConstants.IsBusyActionRunningCancellationDelay has elapsed never shows
            // the indicator.
            busyActionCancellationTokenSource.Cancel();
            SetBusyAction(false);
        }

        private void SetBusyAction(bool isBusy)
        {
            // With no view model set and none resolved, busy changes are ignored.
            if (ViewModel != null)
            {
                ViewModel.IsBusyActionRunning = isBusy;
            }
        }
    }
}
