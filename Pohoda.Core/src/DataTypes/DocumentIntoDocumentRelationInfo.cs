/*
 * Links a source document or item to a target document or item; every id is optional.
 */
using System;

namespace Pohoda.Core.DataTypes
{
    public class DocumentIntoDocumentRelationInfo
    {
        public Guid? SourceDocumentId { get; set; }

        public Guid? SourceDocumentItemId { get; set; }

        public Guid? TargetDocumentId { get; set; }

        public Guid? TargetDocumentItemId { get; set; }
    }
}
