using System.Windows.Input;

namespace Velsara.Common.Extensions
{
    public static class CommandExtensions
    {
        /// <summary>
        /// Runs a command that takes no parameter.
        /// </summary>
        public static void Execute(this ICommand command)
        {
            command.Execute(null);
        }

        /// <summary>
        /// Asks a command that takes no parameter whether it can run now.
        /// </summary>
        public static bool CanExecute(this ICommand command)
        {
            return command.CanExecute(null);
        }
    }
}
