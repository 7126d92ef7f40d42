namespace Pohoda.Core.Events;

/// <summary>
/// Message containing data about picking a value in Yes / No dialog.
/// </summary>
public class YesNoDialogEventArgs : DialogEventArgsBase
{
    /// <summary>
    /// Message to the user displayed in the dialog.
    /// </summary>
    public string Message { get; private set; }

    /// <summary>
    /// Title of the dialog.
    /// </summary>
    public string Title { get; private set; }

    /// <summary>
    /// Flag indicating that user has chosen yes in dialog.
    /// </summary>
    public bool IsYes { get; set; }

    /// <summary>
    /// Constructor of <see cref="YesNoDialogEventArgs"/>.
    /// </summary>
    /// <param name="message">Message displayed to user in the dialog.</param>
    /// <param name="title">Title of the dialog.</param>
    public YesNoDialogEventArgs(string message, string title)
    {
        // The message and title are set only here. IsYes starts as false until the dialog sets it.
        Message = message;
        Title = title;
    }
}
