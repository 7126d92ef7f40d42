/*
 * Offer statuses, with Unfinished as the zero default value.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum OfferStatusEnum
    {
        Unfinished,
        PartiallyFinished,
        Finished,
        PermanentDocument,
        SentForApproval,
        Rejected
    }
}
