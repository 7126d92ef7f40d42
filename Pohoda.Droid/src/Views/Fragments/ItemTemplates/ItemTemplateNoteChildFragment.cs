/*
 * Provides the note tab of the item template editor. The empty class only fixes the generic note
 * fragment's entity, view model and parent types.
 */
using Android.Runtime;
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.ItemTemplates;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Droid.Views.Fragments.ItemTemplates
{
    [Register("pohoda.droid.views.fragments.itemtemplates.ItemTemplateNoteChildFragment")]
    public class ItemTemplateNoteChildFragment : NoteChildFragment<ItemTemplate, ItemTemplateNoteChildViewModel,
        ItemTemplateViewModel, NavigationParentItemDetail>
    {
    }
}
