/*
 * Immutable row that pairs a document filter type with its display name; equality and hash code
 * depend on DocumentType alone.
 */
using Pohoda.Core.DataModels.Enums;

namespace Pohoda.Core.DataTypes
{
    public class DocumentTypeCheckRow
    {
        public DocumentTypeForFilterEnum DocumentType { get; }

        public string DocumentName { get; }

        public DocumentTypeCheckRow(DocumentTypeForFilterEnum documentType, string documentName)
        {
            DocumentType = documentType;
            DocumentName = documentName;
        }

        /// <summary>
        /// DocumentName is ignored, so two rows with the same type but different names are equal.
        /// </summary>
        protected bool Equals(DocumentTypeCheckRow other)
        {
            return DocumentType == other.DocumentType;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so a subclass instance never equals a
            // base-class instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((DocumentTypeCheckRow) obj);
        }

        /// <summary>
        /// Returns the enum's integer value, which agrees with Equals because both look only at
        /// DocumentType.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)DocumentType;
        }
    }
}
