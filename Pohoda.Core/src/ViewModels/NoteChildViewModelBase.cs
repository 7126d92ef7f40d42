/*
 * Base for child view models that show notes. It supplies overridable titles for the note and
 * internal-note fields and ignores parent data and parent object change messages through empty
 * handler overrides.
 */
using Pohoda.Core.DataModels;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels
{
    public abstract class NoteChildViewModelBase<T> : ChildViewModelBase<T>
        where T : class, IViewModel
    {
        public virtual string NoteTitle => SharedStrings.Note;

        public virtual string InternalNoteTitle => SharedStrings.InternalNote;

        public override void HandleDataChange(ParentDataChanged message)
        {
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
        }
    }
}
