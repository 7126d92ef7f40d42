/*
 * A general-list payment type that adds no members of its own.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    public class GeneralPaymentType : GeneralListItem
    {
    }
}
