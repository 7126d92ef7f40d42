/*
 * Actions that apply to a document: edit, copy or delete.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum DocumentActionEnum
    {
        Edit,
        Copy,
        Delete
    }
}
