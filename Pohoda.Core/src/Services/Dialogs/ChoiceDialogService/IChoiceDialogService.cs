/*
 * Shows a choice dialog built from ChoiceDialogArgs; ShowDialogAndExecuteAction completes with no
 * value, while ShowDialog yields a bool.
 */
using System.Threading.Tasks;

namespace Pohoda.Core.Services.Dialogs.ChoiceDialogService
{
    public interface IChoiceDialogService
    {
        Task ShowDialogAndExecuteAction<TValue>(ChoiceDialogArgs<TValue> args);

        Task<bool> ShowDialog<TValue>(ChoiceDialogArgs<TValue> args);
    }
}
