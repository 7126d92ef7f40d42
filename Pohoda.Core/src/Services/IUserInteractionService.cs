/*
 * User-facing messaging through toasts, alerts, yes/no and multi-choice dialogs, most awaited as
 * tasks, with a view context set through a disposable scope.
 */
using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Services
{
    public interface IUserInteractionService
    {
        /// <summary>
        /// Returns an IDisposable, so callers can scope the view context with a using block.
        /// </summary>
        IDisposable DoWithViewContext(object viewContext);

        void ShowToast(string message);

        Task ShowAlertDialogAsync(string title, string message);

        Task ShowAlertDialogWithClickableMessageAsync(string title, string message, string url);

        void HideSnackBar();

        Task ShowAlertAsync(string message);

        Task<bool> ShowYesNoDialogAsync(string title, string message);

        /// <summary>
        /// Unlike ShowDecisionDialogAsync, these void forms return no choice to the caller.
        /// </summary>
        void ShowDecisionDialog(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice);

        void ShowDecisionAlert(string title, string message, DialogChoice firstChoice);

        Task<DialogChoice> ShowDecisionDialogAsync(string title, string message, DialogChoice negativeOption, DialogChoice positiveOption);

        Task<DialogChoice> ShowThreeChoiceDialogAsync(string title, string message, DialogChoice firstChoice, DialogChoice secondChoice,
            DialogChoice thirdChoice);

        Task ShowMessageAsync(string message);
    }
}
