/*
 * Stores a named selling-price amount for one parent-child template link, keyed by that link's
 * Guid and by a price definition's Guid. It mirrors the price fields of ItemTemplateSellingPrice
 * but has no validity dates, VAT flag or currency. The ItemTemplateToItemTemplateChild class holds
 * a list of these rows. Setters notify only when the value actually changes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using SQLite;

namespace Pohoda.Core.DataModels
{
    [LastRowIdSupport]
    public class ItemTemplateToItemTemplateChildSellingPrice : DataMemberWithGuid, ISyncStatusSupport, IModifiedDateSupport
    {
        /// <summary>
        /// This key ties the price to its owning link row, whose Guid comes from
        /// DataMemberWithGuid.
        /// </summary>
        private Guid _itemTemplateToItemTemplateChildGuid;

        public Guid ItemTemplateToItemTemplateChildGuid
        {
            get => _itemTemplateToItemTemplateChildGuid;
            set
            {
                if (_itemTemplateToItemTemplateChildGuid == value) return;

                _itemTemplateToItemTemplateChildGuid = value;
                RaisePropertyChanged(nameof(ItemTemplateToItemTemplateChildGuid));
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
        /// The 20-character limit and the Amount range below apply only when DataAnnotations
        /// validation runs; the setters accept anything.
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

        /// <summary>
        /// SyncStatus is persisted, but ModifiedDate is marked Ignore and is not a table column.
        /// Neither raises change notifications.
        /// </summary>
        public ItemSyncStatus SyncStatus { get; set; }

        [Ignore]
        public DateTimeOffset ModifiedDate { get; set; }
    }
}
