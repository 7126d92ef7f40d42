// Stands in for MvvmCross: a command over a task with a typed parameter. Unless concurrent runs
// are allowed, it cannot run again until the running task ends.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    /// <summary>
    /// Unlike MvvmCross's MvxAsyncCommand&lt;T&gt;, this command has no Cancel, no IsRunning and no
    /// constructor taking a function that accepts a CancellationToken. So a running task cannot be
    /// cancelled through the command.
    /// </summary>
    public class MvxAsyncCommand<T> : IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> execute;
        private readonly Func<T, bool> canExecute;
        private readonly bool allowConcurrentExecutions;
        private int runningCount;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
            this.allowConcurrentExecutions = allowConcurrentExecutions;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter)
            => (allowConcurrentExecutions || Volatile.Read(ref runningCount) == 0) && (canExecute == null || canExecute(parameter));

        /// <summary>As MvvmCross does, the parameter is only turned into T for a canExecute function to judge.</summary>
        public bool CanExecute(object parameter)
            => canExecute == null ? allowConcurrentExecutions || Volatile.Read(ref runningCount) == 0 : CanExecute(MvxCommandParameter.Cast<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public async Task ExecuteAsync(T parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            Interlocked.Increment(ref runningCount);
            RaiseCanExecuteChanged();
            try
            {
                await execute(parameter).ConfigureAwait(true);
            }
            finally
            {
                Interlocked.Decrement(ref runningCount);
                RaiseCanExecuteChanged();
            }
        }

        public Task ExecuteAsync(object parameter = null) => ExecuteAsync(MvxCommandParameter.Cast<T>(parameter));

        public async void Execute(T parameter) => await ExecuteAsync(parameter).ConfigureAwait(true);

        public void Execute(object parameter) => Execute(MvxCommandParameter.Cast<T>(parameter));

        public void Execute() => Execute(default(T));

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
