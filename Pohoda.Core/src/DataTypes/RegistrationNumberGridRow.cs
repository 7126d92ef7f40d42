/*
 * Bindable grid row for a registration number of an item template, holding its expiry date,
 * quantities, name and unit. Each of those setters compares the new value with the stored one and
 * returns early on a match. Otherwise it stores the value and raises a change notification for
 * that property alone. Guid and ItemTemplateGuid are plain auto-properties that raise no
 * notification when assigned. RegistrationNumberTransferGridRow extends this row with transfer
 * details and overrides the notification path.
 */
namespace Pohoda.Core.DataTypes
{
    using System;
    using MvvmCross.ViewModels;
    using Pohoda.Core.DataModels;

    public class RegistrationNumberGridRow : MvxNotifyPropertyChanged, IGuidSupport
    {
        private DateTime? expirationDate;
        private decimal quantity;
        private decimal complaintQuantity;
        private decimal availableQuantity;
        private string name;
        private string unit;

        /// <summary>
        /// Assigning it raises no PropertyChanged by itself.
        /// </summary>
        public Guid Guid { get; set; }

        public Guid ItemTemplateGuid { get; set; }

        public DateTime? ExpirationDate
        {
            get => expirationDate;
            set
            {
                // Nullable comparison: null over null counts as unchanged, while a different time
                // of day on the same date counts as a change.
                if (expirationDate == value)
                {
                    return;
                }

                expirationDate = value;
                RaisePropertyChanged(nameof(ExpirationDate));
            }
        }

        public decimal Quantity
        {
            get => quantity;
            set
            {
                // Decimal equality ignores scale, so assigning 1.0 over 1.00 is treated as
                // unchanged, keeps 1.00 and raises nothing.
                if (quantity == value)
                {
                    return;
                }

                quantity = value;
                RaisePropertyChanged(nameof(Quantity));
            }
        }

        public decimal ComplaintQuantity
        {
            get => complaintQuantity;
            set
            {
                if (complaintQuantity == value)
                {
                    return;
                }

                complaintQuantity = value;
                RaisePropertyChanged(nameof(ComplaintQuantity));
            }
        }

        public decimal AvailableQuantity
        {
            get => availableQuantity;
            set
            {
                if (availableQuantity == value)
                {
                    return;
                }

                availableQuantity = value;
                RaisePropertyChanged(nameof(AvailableQuantity));
            }
        }

        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string Unit
        {
            get => unit;
            set
            {
                if (unit == value)
                {
                    return;
                }

                unit = value;
                RaisePropertyChanged(nameof(Unit));
            }
        }
    }
}
