/*
 * Issue slip progress, with Unfinished as the zero default.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum IssueSlipStatusEnum
    {
        Unfinished,
        PartiallyFinished,
        Finished
    }
}
