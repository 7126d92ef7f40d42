/*
 * Base class for fixed document-status combo items. Each item pairs an enum status with a display
 * name and a fixed Guid. Equality and hashing use only the Guid, so two items that share a
 * DocumentStatus value stay distinct when their Ids differ, while two instances with the same Id
 * match in lists and dictionaries.
 */
#region Usings

using System;

#endregion

namespace Pohoda.Core.DataModels.GeneralListItems
{
    public abstract class DocumentStatusComboItemBase<TEnumType> : IEquatable<DocumentStatusComboItemBase<TEnumType>> where TEnumType : Enum
    {
        protected DocumentStatusComboItemBase(TEnumType documentStatus, string name,Guid id)
        {
            this.Name = name;
            this.Id = id;
            this.DocumentStatus = documentStatus;
        }

        public override string ToString()
        {
            return this.Name;
        }

        public string Name { get; set; }

        /// <summary>
        /// Pro interni ucely. Aby se lokalizovane stringy "nerozbily" pri servis modu, kde necham 1-2 parazitni jazyky.
        /// </summary>
        public TEnumType DocumentStatus { get; set; }

        public Guid Id { get; set; }

        #region IEquatable

        /// <summary>
        /// Only the Id is compared; Name and DocumentStatus are ignored. Unlike the object
        /// overload, this overload does not check the runtime type.
        /// </summary>
        public bool Equals(DocumentStatusComboItemBase<TEnumType> other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Id.Equals(other.Id);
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

            // An exact runtime type match is required, so an order item never equals an offer
            // item, even if their Ids were the same.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((DocumentStatusComboItemBase<TEnumType>)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the same Id as Equals, so equal items hash alike.
            return this.Id.GetHashCode();
        }

        #endregion
    }
}
