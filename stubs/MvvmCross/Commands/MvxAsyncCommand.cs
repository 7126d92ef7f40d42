// Stands in for MvvmCross: a command over a task. Unless concurrent runs are allowed, it cannot
// run again (CanExecute is false) until the running task ends. Cancel cancels the token handed to
// the running tasks.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public class MvxAsyncCommand : IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> execute;
        private readonly Func<bool> canExecute;
        private readonly bool allowConcurrentExecutions;
        private int runningCount;
        private CancellationTokenSource cancellation = new CancellationTokenSource();

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : this(execute == null ? null : new Func<CancellationToken, Task>(_ => execute()), canExecute, allowConcurrentExecutions)
        {
        }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute()
            => (allowConcurrentExecutions || Volatile.Read(ref runningCount) == 0) && (canExecute == null || canExecute());

        public bool CanExecute(object parameter) => CanExecute();

        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecute())
            {
                return;
            }

            Interlocked.Increment(ref runningCount);
            RaiseCanExecuteChanged();
            try
            {
                await execute(cancellation.Token).ConfigureAwait(true);
            }
            finally
            {
                Interlocked.Decrement(ref runningCount);
                RaiseCanExecuteChanged();
            }
        }

        public async void Execute(object parameter) => await ExecuteAsync(parameter).ConfigureAwait(true);

        public void Execute() => Execute(null);

        /// <summary>Cancels the token of the running tasks; later runs get a fresh token.</summary>
        public void Cancel() => Interlocked.Exchange(ref cancellation, new CancellationTokenSource()).Cancel();

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
