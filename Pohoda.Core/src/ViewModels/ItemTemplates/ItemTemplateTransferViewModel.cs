/*
 * An item template view model that adds no members of its own.
 */
namespace Pohoda.Core.ViewModels.ItemTemplates
{
    using Messaging;

    public class ItemTemplateTransferViewModel : ItemTemplateViewModel
    {
    }
}
