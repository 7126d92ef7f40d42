/*
 * Registration number record for an item template, with quantities, complaint count and
 * expiration, synchronized through PhSyncableEntityBase. Setting Name also refreshes
 * NameNormalized, the indexed search key, which is stored but not serialized. The quantity setters
 * also notify AvailableQuantity, which is computed on read.
 */
using System;
using System.Runtime.Serialization;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
    public class RegistrationNumber : PhSyncableEntityBase
    {
        private string name;

        public string Name
        {
            get => name;
            set
            {
                if (name == value) return;

                name = value;
                // NameNormalized is kept in step only through this setter. Assigning
                // NameNormalized directly can make it differ from Name.
                NameNormalized = name.NormalizeForSearch();

                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(NameNormalized));
            }
        }
        
        [IgnoreDataMember, Indexed]
        public string NameNormalized { get; set; }

        private decimal quantity;

        public decimal Quantity
        {
            get => quantity;
            set
            {
                if (quantity == value) return;
                quantity = value;
                RaisePropertyChanged(nameof(Quantity));
                RaisePropertyChanged(nameof(AvailableQuantity));
            }
        }

        private decimal complaintQuantity;

        public decimal ComplaintQuantity
        {
            get => complaintQuantity;
            set
            {
                if (complaintQuantity == value) return;
                complaintQuantity = value;
                RaisePropertyChanged(nameof(ComplaintQuantity));
                RaisePropertyChanged(nameof(AvailableQuantity));
            }
        }

        /// <summary>
        /// For example, a Quantity of 10 with a ComplaintQuantity of 3 gives 7. Nothing clamps the
        /// result, so it goes negative when complaints exceed the quantity.
        /// </summary>
        public decimal AvailableQuantity => Quantity - ComplaintQuantity;

        [Indexed]
        public Guid ItemTemplateGuid { get; set; }
        
        public DateTime? ExpirationDate { get; set; }
        
        /// <summary>
        /// ServicedQuantity is not part of AvailableQuantity and raises no notification.
        /// </summary>
        public decimal ServicedQuantity { get; set; }
    }
}
