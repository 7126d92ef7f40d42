/*
 * Holds a target document together with the GUIDs of its linked documents and linked document
 * items, as plain settable properties with no logic or validation.
 */
using System.Collections.Generic;

namespace Pohoda.Core.DataModels
{
    public class DocumentWithLinkedDocumentIds<TTargetDocument, TTargetDocumentItem>
        where TTargetDocument : Document<TTargetDocumentItem>, new()
        where TTargetDocumentItem : DocumentItem, new()
    {
        public TTargetDocument TargetDocument { get; set; }

        public IEnumerable<System.Guid> LinkedDocumentIds { get; set; }

        public IEnumerable<System.Guid> LinkedDocumentItemIds { get; set; }
    }
}
