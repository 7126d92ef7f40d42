/*
 * Order statuses, with Unfinished as the zero default value.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum OrderStatusEnum
    {
        Unfinished,
        PartiallyFinished,
        Finished,
        PermanentOrder
    }
}
