/*
 * Holds one named selling-price amount for an item template, tied by two Guid keys to the template
 * and to a price definition. Name, Amount and the keys are stored columns, while the validity
 * dates, VAT flag and currency code are kept out of both SQLite storage and serialization. Every
 * setter compares with its backing field and returns early, so RaisePropertyChanged fires only on
 * a real change. ValidDateFromTo is rebuilt from the two dates on each read. SyncStatus and
 * ModifiedDate satisfy the sync-status and modified-date interfaces.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using SQLite;
using Velsara.Common.Extensions;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels
{
    [LastRowIdSupport]
    public class ItemTemplateSellingPrice : DataMemberWithGuid, ISyncStatusSupport, IModifiedDateSupport
    {
        private Guid _itemTemplateGuid;

        public Guid ItemTemplateGuid
        {
            get => _itemTemplateGuid;
            set
            {
                if (_itemTemplateGuid == value) return;

                _itemTemplateGuid = value;
                RaisePropertyChanged(nameof(ItemTemplateGuid));
            }
        }

        private Guid _sellingPriceGuid;

        public Guid SellingPriceGuid
        {
            get => _sellingPriceGuid;
            set
            {
                if (_sellingPriceGuid == value) return;

                _sellingPriceGuid = value;
                RaisePropertyChanged(nameof(SellingPriceGuid));
            }
        }

        private string _name;

        /// <summary>
        /// The setter does not enforce the 20-character limit. It takes effect only when
        /// DataAnnotations validation runs over the object, and its message comes from the
        /// SharedStrings resources.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ItemTemplateSellingPriceName"),
         StringLength(20, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value) return;

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        private decimal _amount;

        /// <summary>
        /// The bounds are strings with a comma as decimal separator and are converted to decimal
        /// only when validation runs. The setter itself accepts any decimal.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ItemTemplateSellingPriceAmount"),
         Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999",
         ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal Amount
        {
            get => _amount;
            set
            {
                if (_amount == value) return;

                _amount = value;
                RaisePropertyChanged(nameof(Amount));
            }
        }

        private DateTime? _validDateFrom;

        /// <summary>
        /// Ignore keeps this out of the SQLite table and IgnoreDataMember keeps it out of
        /// serialization, so after loading it stays null until something assigns it.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public DateTime? ValidDateFrom
        {
            get => _validDateFrom;
            set
            {
                // The value is adjusted before the equality check, so both the comparison and the
                // stored field use the adjusted date.
                value = value.AdjustKindForDate();

                if (_validDateFrom == value) return;
                _validDateFrom = value;

                RaisePropertyChanged(nameof(ValidDateFrom));
            }
        }

        private DateTime? _validDateTo;

        [Ignore]
        [IgnoreDataMember]
        public DateTime? ValidDateTo
        {
            get => _validDateTo;
            set
            {
                value = value.AdjustKindForDate();

                if (_validDateTo == value) return;
                _validDateTo = value;

                RaisePropertyChanged(nameof(ValidDateTo));
            }
        }

        [Ignore]
        [IgnoreDataMember]
        public string ValidDateFromTo
        {
            // Each date is formatted as two-digit day, two-digit month and four-digit year with
            // literal dots, and a missing date becomes an empty string.
            get
            {
                var validDateFrom = ValidDateFrom.HasValue ? ValidDateFrom.Value.ToString("dd.MM.yyyy") : string.Empty;
                var validDateTo = ValidDateTo.HasValue ? ValidDateTo.Value.ToString("dd.MM.yyyy") : string.Empty;

                // The resource format is used if either date is set, with the missing side left
                // empty. If both are null the result is an empty string rather than a bare
                // separator.
                if (validDateFrom != string.Empty || validDateTo != string.Empty)
                    return string.Format(SharedStrings.ItemListSellingPriceValidDateFromTo, validDateFrom, validDateTo);

                return string.Empty;
            }
        }

        private bool _priceWithDPH;

        [Ignore]
        [IgnoreDataMember]
        public bool PriceWithDPH
        {
            get => _priceWithDPH;
            set
            {
                if (_priceWithDPH == value) return;

                _priceWithDPH = value;
                RaisePropertyChanged(nameof(PriceWithDPH));
            }
        }

        private string selectedCurrencyCode;

        [Ignore]
        [IgnoreDataMember]
        public string SelectedCurrencyCode
        {
            get
            {
                // The first read while the field is null stores the home-currency shortcut in the
                // field without raising PropertyChanged. Setting null later makes the next read
                // fall back to it again.
                if (selectedCurrencyCode == null)
                    selectedCurrencyCode = SharedStrings.HomeCurrencyShortcut;

                return selectedCurrencyCode;
            }
            set
            {
                // The comparison uses the raw field, so assigning the home-currency code while the
                // field is still null counts as a change and notifies.
                if (selectedCurrencyCode == value) return;

                selectedCurrencyCode = value;
                RaisePropertyChanged(nameof(SelectedCurrencyCode));
            }
        }

        /// <summary>
        /// SyncStatus is a stored column. Neither auto-property raises change notifications, and
        /// ModifiedDate is not stored because of Ignore.
        /// </summary>
        public ItemSyncStatus SyncStatus { get; set; }

        [Ignore]
        public DateTimeOffset ModifiedDate { get; set; }
    }
}
