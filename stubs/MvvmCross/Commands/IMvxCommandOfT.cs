// Stands in for MvvmCross: a command with a typed parameter.
namespace MvvmCross.Commands
{
    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);

        bool CanExecute(T parameter);
    }
}
