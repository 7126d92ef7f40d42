/*
 * Item actions are numbered from 1, so zero matches no member.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum ItemActionEnum
    {
        CHANGE = 1,
        DELETE = 2,
        SELECTED = 3
    }
}
