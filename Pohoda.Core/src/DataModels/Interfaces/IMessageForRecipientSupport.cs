/*
 * Exposes a free-text message string for the document's recipient.
 */
namespace Pohoda.Core.DataModels.Interfaces
{
    public interface IMessageForRecipientSupport
    {
        string MessageForRecipient { get; set; }
    }
}
