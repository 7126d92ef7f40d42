/*
 * Abstract base for a document line item that is stored through SQLite-net and serialized by data
 * contract, with change notification for data binding. Each setter writes its backing field and
 * raises PropertyChanged for the property and for every computed member read from it: Price and
 * PriceVAT feed TotalPriceWithVat and the Grid* values, and Quantity and Unit feed
 * QuantityWithUnit. Data-annotation attributes set length and range limits with localized
 * messages. Virtual computed members give defaults that derived item types override: every Has*
 * flag is false, IsDeleteable is true and grid values mirror the stored ones.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.Util;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataModels
{
    public abstract class DocumentItem : DataMemberWithGuid, IDocumentItem
    {
        private Guid masterGuid;

        private Guid? _itemTemplateGuid;

        private string _code;

        private string _text;

        private decimal? _quantity;

        private string _unit;

        private decimal _discountPercentage;

        private decimal? _unitPrice;

        private decimal _price;

        private int _rateVat;

        private bool _payVat;

        private decimal _priceVat;

        private bool _reverseCharge;

        private int? _itemTemplateType;

        private Guid? _parentItemGuid;

        private int _relationType;

        private decimal quantityOnApi;

        private bool isDeleted;

        private int _order;

        private Guid? centreGuid;

        private Guid? activityGuid;

        private string note;

        private string currencySymbol;

        /// <summary>
        /// New items start with ItemTemplateType 2, and derived constructors run afterwards, so
        /// they can overwrite it. The assignment goes through the setter, so PropertyChanged is
        /// already raised during construction.
        /// </summary>
        protected DocumentItem() => ItemTemplateType = 2;

        /// <summary>
        /// SQLite-net creates an index on this column, so queries that filter items by MasterGuid
        /// can use it. Assigning the current value is ignored and raises no notification.
        /// </summary>
        [Indexed]
        public Guid MasterGuid
        {
            get => masterGuid;
            set
            {
                if (masterGuid == value)
                {
                    return;
                }
                masterGuid = value;
                RaisePropertyChanged(nameof(MasterGuid));
            }
        }

        public Guid? ItemTemplateGuid
        {
            get => _itemTemplateGuid;
            // This setter raises PropertyChanged on every assignment, even when the value does not
            // change. The setters of Order, Text, Unit, ItemTemplateType, ParentItemGuid and
            // RelationType behave the same way, unlike the guarded setters elsewhere in this
            // class.
            set
            {
                _itemTemplateGuid = value;
                RaisePropertyChanged(nameof(ItemTemplateGuid));
            }
        }

        /// <summary>
        /// Codes longer than 64 characters fail validation, and a null code passes because
        /// StringLength accepts null.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITCode")]
        [StringLength(64, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Code
        {
            get => _code;
            set
            {
                if (_code == value)
                {
                    return;
                }
                _code = value;
                RaisePropertyChanged(nameof(Code));
            }
        }

        public int Order
        {
            get => _order;
            set
            {
                _order = value;
                RaisePropertyChanged(nameof(Order));
            }
        }

        /// <summary>
        /// Text and Note share the same 90-character limit.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITName")]
        [StringLength(90, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Required rejects a null quantity, and Range then bounds any non-null value.
        /// RangeAttribute converts the string limits to decimal before comparing.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITQuantity")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? Quantity
        {
            get => _quantity;
            set
            {
                if (_quantity == value)
                {
                    return;
                }
                _quantity = value;
                RaisePropertyChanged(nameof(Quantity));
                // QuantityWithUnit is computed from Quantity and Unit, so this setter and the Unit
                // setter both notify it to keep bound labels current.
                RaisePropertyChanged(nameof(QuantityWithUnit));
            }
        }

        /// <summary>
        /// Units longer than 10 characters fail validation, and the QuantityWithUnit text is
        /// refreshed together with the unit.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITUnit")]
        [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Unit
        {
            get => _unit;
            set
            {
                _unit = value;
                RaisePropertyChanged(nameof(Unit));
                RaisePropertyChanged(nameof(QuantityWithUnit));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "ITDiscount")]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal DiscountPercentage
        {
            get => _discountPercentage;
            set
            {
                if (_discountPercentage == value)
                {
                    return;
                }
                _discountPercentage = value;
                RaisePropertyChanged(nameof(DiscountPercentage));
            }
        }

        /// <summary>
        /// A null unit price fails Required. The limits match those of Price and PriceVAT and are
        /// much narrower than the Quantity bounds.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITUnitPrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? UnitPrice
        {
            get => _unitPrice;
            set
            {
                if (_unitPrice == value)
                {
                    return;
                }
                _unitPrice = value;
                RaisePropertyChanged(nameof(UnitPrice));
                // GridUnitPrice reads UnitPrice by default, so its bindings must be refreshed here
                // even when a derived type overrides it.
                RaisePropertyChanged(nameof(GridUnitPrice));
            }
        }

        public int? ItemTemplateType
        {
            get => _itemTemplateType;
            set
            {
                _itemTemplateType = value;
                RaisePropertyChanged(nameof(ItemTemplateType));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "ITPrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal Price
        {
            get => _price;
            set
            {
                if (_price == value)
                {
                    return;
                }
                _price = value;
                RaisePropertyChanged(nameof(Price));
                // Every computed member that reads Price is announced so bound totals and grid
                // columns update: TotalPriceWithVat, GridTotalPrice (which defaults to
                // TotalPriceWithVat) and GridPrice.
                RaisePropertyChanged(nameof(TotalPriceWithVat));
                RaisePropertyChanged(nameof(GridTotalPrice));
                RaisePropertyChanged(nameof(GridPrice));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "ITRateVat")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public int RateVAT
        {
            get => _rateVat;
            set
            {
                if (_rateVat == value)
                {
                    return;
                }
                _rateVat = value;
                RaisePropertyChanged(nameof(RateVAT));
            }
        }

        public bool PayVAT
        {
            get => _payVat;
            set
            {
                if (_payVat == value)
                {
                    return;
                }
                _payVat = value;
                RaisePropertyChanged(nameof(PayVAT));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "PriceVAT")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceVAT
        {
            get => _priceVat;
            set
            {
                if (_priceVat == value)
                {
                    return;
                }
                _priceVat = value;
                RaisePropertyChanged(nameof(PriceVAT));
                // PriceVAT feeds the same totals as Price, and GridPriceVat replaces GridPrice
                // here.
                RaisePropertyChanged(nameof(TotalPriceWithVat));
                RaisePropertyChanged(nameof(GridTotalPrice));
                RaisePropertyChanged(nameof(GridPriceVat));
            }
        }

        public bool ReverseCharge
        {
            get => _reverseCharge;
            set
            {
                if (_reverseCharge == value)
                {
                    return;
                }
                _reverseCharge = value;
                RaisePropertyChanged(nameof(ReverseCharge));
            }
        }

        /// <summary>
        /// Net price plus VAT amount. For example, Price 100 and PriceVAT 21 give 121. [Ignore]
        /// keeps it out of the SQLite table, and [IgnoreDataMember] keeps it out of serialization.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public decimal TotalPriceWithVat => Price + PriceVAT;

        /// <summary>
        /// Formats the quantity with at most two decimals and joins it to the unit with a space. In
        /// a culture that uses a dot, 3.456 with "ks" gives "3.46 ks" and 2.50 gives "2.5 ks". A
        /// null quantity leaves only the unit.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual string QuantityWithUnit => string.Join(" ", Enumerables.Create(Quantity?.ToString("0.##"), Unit).WhereNotNullOrWhitespace());

        public decimal QuantityOnApi
        {
            get => quantityOnApi;
            set
            {
                if (quantityOnApi == value)
                {
                    return;
                }
                quantityOnApi = value;
                RaisePropertyChanged(nameof(QuantityOnApi));
            }
        }

        /// <summary>
        /// Excluded from serialization but, without [Ignore], still stored as a SQLite column.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDeleted
        {
            get => isDeleted;
            set
            {
                if (isDeleted == value)
                {
                    return;
                }
                isDeleted = value;
                RaisePropertyChanged(nameof(IsDeleted));
            }
        }

        public Guid? ParentItemGuid
        {
            get => _parentItemGuid;
            set
            {
                _parentItemGuid = value;
                RaisePropertyChanged(nameof(ParentItemGuid));
            }
        }

        public int RelationType
        {
            get => _relationType;
            set
            {
                _relationType = value;
                RaisePropertyChanged(nameof(RelationType));
            }
        }

        [IgnoreDataMember]
        [Ignore]
        public virtual Color QuantityWithUnitColor => AppFeatureDetection.IsAndroidPlatform ? Colors.SecondaryText : Color.Black;

        public Guid? CentreGuid
        {
            get => centreGuid;
            set
            {
                if (centreGuid == value)
                {
                    return;
                }
                centreGuid = value;
                RaisePropertyChanged(nameof(CentreGuid));
            }
        }

        public Guid? ActivityGuid
        {
            get => activityGuid;
            set
            {
                if (activityGuid == value)
                {
                    return;
                }
                activityGuid = value;
                RaisePropertyChanged(nameof(ActivityGuid));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "Note")]
        [StringLength(90, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            get => note;
            set
            {
                if (note == value)
                {
                    return;
                }
                note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        /// <summary>
        /// Default capability answers that derived item types override where they apply. In this
        /// base class every Has* flag is false and deletion is allowed.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual bool IsDeleteable => true;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasAdvanceInvoice => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasInvoice => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasReceivedInvoice => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasReceivedOrder => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasIssueSlip => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasIssuedOffer => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasSaleVoucher => false;

        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRefundedDocument => false;

        /// <summary>
        /// Grid values return the stored values unless a derived type overrides them. The Price,
        /// PriceVAT and UnitPrice setters raise notifications for them either way.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual decimal GridPrice => Price;

        [IgnoreDataMember]
        [Ignore]
        public virtual decimal GridPriceVat => PriceVAT;

        [IgnoreDataMember]
        [Ignore]
        public virtual decimal GridTotalPrice => TotalPriceWithVat;

        [IgnoreDataMember]
        [Ignore]
        public virtual decimal? GridUnitPrice => UnitPrice;

        [Ignore]
        [IgnoreDataMember]
        public string CurrencySymbol
        {
            // On first read a null symbol falls back to the home currency shortcut. This is
            // written directly to the field, so no PropertyChanged is raised. After assigning
            // null, the next read restores the default.
            get => currencySymbol ??= SharedStrings.HomeCurrencyShortcut;
            set
            {
                if (currencySymbol == value)
                {
                    return;
                }
                currencySymbol = value;
                RaisePropertyChanged(nameof(CurrencySymbol));
            }
        }

        [IgnoreDataMember]
        [Ignore]
        public bool HasInvoiceOrReceivedInvoice => HasInvoice || HasReceivedInvoice;
    }
}
