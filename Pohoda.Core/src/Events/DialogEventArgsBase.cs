using System;
using System.Threading.Tasks;

namespace Pohoda.Core.Events;

/// <summary>
/// Base class for event arguments of dialogs awaiting completion.
/// </summary>
public class DialogEventArgsBase : EventArgs
{
    /// <summary>
    /// Lets a raiser await the dialog's result after the handler has shown it.
    /// </summary>
    private readonly TaskCompletionSource<bool> dialogCompletedTaskCompletionSource;

    /// <summary>
    /// Task completed when the dialog has been completed.
    /// </summary>
    public Task<bool> DialogCompletedTask => dialogCompletedTaskCompletionSource.Task;

    /// <summary>
    /// Constructor of <see cref="DialogEventArgsBase"/>.
    /// </summary>
    public DialogEventArgsBase()
    {
        // Created once per instance, so each args object can complete only once.
        dialogCompletedTaskCompletionSource = new TaskCompletionSource<bool>();
    }

    /// <summary>
    /// Dialog was completed.
    /// </summary>
    /// <param name="isAnswered">Flag if the dialog was answered positively.</param>
    public void DialogCompleted(bool isAnswered)
    {
        // TrySetResult ignores any completion after the first, so repeated calls neither throw nor
        // change the answer.
        dialogCompletedTaskCompletionSource.TrySetResult(isAnswered);
    }
}
