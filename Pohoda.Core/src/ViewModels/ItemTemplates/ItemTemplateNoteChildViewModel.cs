/*
 * Adapts the entity note base to item templates: it sets the internal note title to a shared
 * string and makes the note read-only.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    public class ItemTemplateNoteChildViewModel : EntityNoteChildViewModelBase<ItemTemplateViewModel, ItemTemplate, NavigationParentItemDetail>
    {
        public override string InternalNoteTitle => SharedStrings.NoteMpohoda;

        public override bool IsNoteEditable => false;
    }
}
