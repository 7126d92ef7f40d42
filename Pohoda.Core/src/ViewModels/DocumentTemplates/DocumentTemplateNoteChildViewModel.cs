/*
 * Supplies the note child view of a document template with three localized titles: one for the
 * template note, plus external and internal note titles for issued documents.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Messaging;

namespace Pohoda.Core.ViewModels.DocumentTemplates
{
    public class DocumentTemplateNoteChildViewModel: EntityNoteChildViewModelBase<DocumentTemplateViewModel,
        DocumentTemplate, NavigationParentItemDetail>
    {
        public string DocumentTemplateNoteTitle => SharedStrings.DocumentTemplateNote;
        public override string NoteTitle => SharedStrings.DocumentTemplateExternalNoteForIssuedDocument;
        public override string InternalNoteTitle => SharedStrings.DocumentTemplateInternalNoteForIssuedDocument;
    }
}
