/*
 * Defines a document's detailed EET sending status and a coarser grouping of such statuses.
 */
namespace Pohoda.Core.Eet
{
    public enum DocumentEetStatusEnum
    {
        DoNotSend,
        Waiting,
        Success,
        SuccessWithWarning,
        Error,
        InvalidData,
        SimplifiedMode,
        DoNotEnter
    }
    public enum DocumentEetStatusGroupEnum
    {
        Unknown,
        ReadyForSending,
        Sent,
        DoNotSend
    }
}
