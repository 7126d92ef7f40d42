// Stands in for MvvmCross: a command over an action with a typed parameter.
using System;

namespace MvvmCross.Commands
{
    public class MvxCommand<T> : IMvxCommand<T>
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute ?? throw new ArgumentNullException(nameof(execute));
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(T parameter) => canExecute == null || canExecute(parameter);

        /// <summary>As MvvmCross does, the parameter is only turned into T for a canExecute function to judge.</summary>
        public bool CanExecute(object parameter) => canExecute == null || CanExecute(MvxCommandParameter.Cast<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }

        public void Execute(object parameter) => Execute(MvxCommandParameter.Cast<T>(parameter));

        public void Execute() => Execute(default(T));

        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
