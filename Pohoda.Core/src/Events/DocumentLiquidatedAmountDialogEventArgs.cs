using Pohoda.Core.DataModels;

namespace Pohoda.Core.Events;

/// <summary>
/// Message containing data about the dialog to set an amount for liquidating a document.
/// </summary>
public class DocumentLiquidatedAmountDialogEventArgs : DialogEventArgsBase
{
    /// <summary>
    /// Title of the dialog.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Provides detailed information about the liquidated document.
    /// </summary>
    public LiquidatedDocumentGridRow LiquidatedDocument { get; set; }

    /// <summary>
    /// Property containing value of liquidated amount.
    /// </summary>
    public decimal? LiquidatedAmount { get; set; }

    /// <summary>
    /// Constructor of <see cref="DocumentLiquidatedAmountDialogEventArgs"/>.
    /// </summary>
    /// <param name="title">Title of the dialog.</param>
    /// <param name="liquidatedDocument">Provides detailed information about the liquidated document.</param>
    public DocumentLiquidatedAmountDialogEventArgs(string title, LiquidatedDocumentGridRow liquidatedDocument)
    {
        // The liquidated amount stays null until the dialog sets it. Null means no amount was
        // entered.
        Title = title;
        // A caller should await DialogCompletedTask before reading the liquidated amount.
        LiquidatedDocument = liquidatedDocument;
    }
}
