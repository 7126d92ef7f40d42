/*
 * Links a parent item template to a child item template with a quantity; the two Guid keys and
 * Quantity are the stored columns. The list of child selling prices is excluded from SQLite
 * storage but not from serialization, so it must be loaded and attached separately while still
 * travelling with the object. The child name, unit and unit price are excluded from both and hold
 * display values that stay at their defaults until assigned. Each setter returns early on an equal
 * value, so notifications fire only on real changes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SQLite;

namespace Pohoda.Core.DataModels
{
    public class ItemTemplateToItemTemplateChild : DataMemberWithGuid
    {
        private Guid _itemTemplateParentGuid;

        public Guid ItemTemplateParentGuid
        {
            get => _itemTemplateParentGuid;
            set
            {
                if (_itemTemplateParentGuid == value) return;

                _itemTemplateParentGuid = value;
                RaisePropertyChanged(nameof(ItemTemplateParentGuid));
            }
        }

        private Guid _itemTemplateChildGuid;

        public Guid ItemTemplateChildGuid
        {
            get => _itemTemplateChildGuid;
            set
            {
                if (_itemTemplateChildGuid == value) return;

                _itemTemplateChildGuid = value;
                RaisePropertyChanged(nameof(ItemTemplateChildGuid));
            }
        }

        private decimal _quantity;

        public decimal Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity == value) return;

                _quantity = value;
                RaisePropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// The equality check compares list references. Assigning a different list with the same
        /// items still notifies, while adding to or removing from the current list raises nothing.
        /// </summary>
        private List<ItemTemplateToItemTemplateChildSellingPrice> _itemTemplateToItemTemplateChildSellingPrices;

        [Ignore]
        public List<ItemTemplateToItemTemplateChildSellingPrice> ItemTemplateToItemTemplateChildSellingPrices
        {
            get => _itemTemplateToItemTemplateChildSellingPrices;
            set
            {
                if (_itemTemplateToItemTemplateChildSellingPrices == value) return;

                _itemTemplateToItemTemplateChildSellingPrices = value;
                RaisePropertyChanged(nameof(ItemTemplateToItemTemplateChildSellingPrices));
            }
        }

        /// <summary>
        /// This field and the two below are neither stored nor serialized, so a freshly loaded or
        /// deserialized link has null name and unit and a unit price of 0.
        /// </summary>
        private string itemTemplateChildName;

        [Ignore]
        [IgnoreDataMember]
        public string ItemTemplateChildName
        {
            get => itemTemplateChildName;
            set
            {
                if (itemTemplateChildName == value) return;

                itemTemplateChildName = value;
                RaisePropertyChanged(nameof(ItemTemplateChildName));
            }
        }

        private string itemTemplateChildUnit;

        [Ignore]
        [IgnoreDataMember]
        public string ItemTemplateChildUnit
        {
            get => itemTemplateChildUnit;
            set
            {
                if (itemTemplateChildUnit == value) return;

                itemTemplateChildUnit = value;
                RaisePropertyChanged(nameof(ItemTemplateChildUnit));
            }
        }

        private decimal itemTemplateChildUnitPrice;

        [Ignore]
        [IgnoreDataMember]
        public decimal ItemTemplateChildUnitPrice
        {
            get => itemTemplateChildUnitPrice;
            set
            {
                if (itemTemplateChildUnitPrice == value) return;

                itemTemplateChildUnitPrice = value;
                RaisePropertyChanged(nameof(ItemTemplateChildUnitPrice));
            }
        }
    }
}
