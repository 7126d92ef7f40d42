/*
 * Holds one item template, a text or stock item with codes, prices, VAT, stock quantities,
 * warranty and descriptions, stored in SQLite and bound to views. Each setter stores its value and
 * calls RaisePropertyChanged. The Code, Name, EAN and PLU setters also fill an indexed shadow
 * string used for searching, and the Quantity and Unit setters rebuild a combined display string.
 * AvailableQuantityOnDeviceForUse is never stored: each read asks a calculation service from the
 * MvvmCross container, passing the device, reserved and complaint quantities, and then applies a
 * rule for Complet and Suite types. Data-annotation attributes state the required fields, lengths
 * and ranges that validation checks.
 */
using MvvmCross;
using Pohoda.Core.Attributes;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.Services.Calculations.ItemTemplate;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Runtime.Serialization;
using static Pohoda.Core.DataModels.Enums.ItemTemplateTypeEnum;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Setters with an equality guard announce only real changes; setters without one announce
    /// every assignment, even when the value is unchanged. Notification comes through
    /// RaisePropertyChanged, which this class calls but does not define.
    /// </summary>
    [LastRowIdSupport]
    public class ItemTemplate : PhSyncableEntityBase, INoteModel, ICreatedDateSupport, IWarrantySupport
    {
        /// <summary>
        /// A new template starts as Text, so IsCompleteOrSuite is false and negative available
        /// quantities are passed through until Type is changed.
        /// </summary>
        public ItemTemplate()
        {
            // default item type
            Type = ItemTemplateTypeEnum.Text;
        }

        /// <summary>
        /// Holds the value after AdjustZoneForDateWithTime has been applied, not the raw value that
        /// was assigned.
        /// </summary>
        private DateTimeOffset createdDate;

        public DateTimeOffset CreatedDate
        {
            get { return createdDate; }
            // Every assignment goes through the extension, so reading CreatedDate back can return
            // a different offset than the one that was set.
            set { createdDate = value.AdjustZoneForDateWithTime(); }
        }

        private bool _reverseCharge;
        /// <summary>
        /// No equality guard, so assigning the same value still raises a notification.
        /// </summary>
        public bool ReverseCharge
        {
            get { return _reverseCharge; }
            set
            {
                _reverseCharge = value;
                RaisePropertyChanged(() => ReverseCharge);
            }
        }

        private bool purchaseReverseCharge;
        /// <summary>
        /// The guard skips both the store and the notification when the value is unchanged.
        /// </summary>
        public bool PurchaseReverseCharge
        {
            get { return purchaseReverseCharge; }
            set
            {
                if (purchaseReverseCharge == value) return;

                purchaseReverseCharge = value;
                RaisePropertyChanged(() => PurchaseReverseCharge);
            }
        }

        /// <summary>
        /// Backing field for Code; CodeNormalized is derived from it in the setter.
        /// </summary>
        private string _code;
        /// <summary>
        /// kód poloŽky, max. 64 znakØ.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITCode")]
        [StringLength(64, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Code
        {
            get { return _code; }
            set
            {
                // Returning early also skips recomputing CodeNormalized, so the shadow column is
                // rebuilt only when Code really changes.
                if (_code == value) return;

                _code = value;

                // set normalized property for search
                CodeNormalized = _code.NormalizeForSearch();

                RaisePropertyChanged(() => Code);
                // CodeNormalized is a plain auto-property that raises nothing itself, so its
                // change is announced here alongside Code.
                RaisePropertyChanged(() => CodeNormalized);
            }
        }

        /// <summary>
        /// Derived search key: indexed in SQLite for local lookups and left out of DataContract
        /// serialization. Its public setter lets it be assigned without going through Code.
        /// </summary>
        [IgnoreDataMember]
        [SQLite.Indexed]
        public string CodeNormalized { get; set; }

        /// <summary>
        /// Backing field for Name, which is required and limited to 90 characters by the
        /// newline-aware length attribute.
        /// </summary>
        private string _name;
        /// <summary>
        /// název poloŽky, max. 90 znakØ.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITName")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [StringWithNewlineLengthValidation(90, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
            get { return _name; }
            set
            {
                // Same guard as Code: NameNormalized is recomputed only on a real change.
                if (_name == value) return;

                _name = value;

                // set normalized property for search
                NameNormalized = _name.NormalizeForSearch();

                RaisePropertyChanged(() => Name);
                // NameNormalized is an auto-property, so its notification has to be raised here.
                RaisePropertyChanged(() => NameNormalized);
            }
        }

        /// <summary>
        /// Indexed search key derived from Name; kept out of DataContract serialization.
        /// </summary>
        [IgnoreDataMember]
        [SQLite.Indexed]
        public string NameNormalized { get; set; }

        /// <summary>
        /// EAN is indexed itself, and its normalized form is indexed too, so either one can serve a
        /// lookup.
        /// </summary>
        private string _EAN;
        /// <summary>
        /// EAN kód.
        /// </summary>
        [SQLite.Indexed]
        [Display(ResourceType = typeof(SharedStrings), Name = "ITEAN")]
        [StringLength(20, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string EAN
        {
            get { return _EAN; }
            set
            {
                // Skipping equal values keeps EanNormalized from being recomputed needlessly.
                if (_EAN == value) return;

                _EAN = value;

                // set normalized property for search
                EanNormalized = _EAN.NormalizeForSearch();

                RaisePropertyChanged(() => EAN);
                RaisePropertyChanged(() => EanNormalized);
            }
        }

        /// <summary>
        /// Normalized EAN used for searching, built only by the EAN setter.
        /// </summary>
        [SQLite.Indexed]
        [IgnoreDataMember]
        public string EanNormalized { get; set; }

        private int? _PLU;
        /// <summary>
        /// The PLU range is -99999 to 999999, so negative codes pass validation as well.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITPLU")]
        [Range(typeof(int), "-99999", "999999", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public int? PLU
        {
            get { return _PLU; }
            set
            {
                // A null-to-null or same-number assignment changes nothing and raises nothing.
                if (_PLU == value) return;

                _PLU = value;

                // set normalized property for search
                PLUAsString = _PLU.HasValue ? _PLU.ToString() : string.Empty;

                RaisePropertyChanged(() => PLU);
                // PLUAsString is an auto-property, so its change is announced together with PLU.
                RaisePropertyChanged(() => PLUAsString);
            }
        }

        /// <summary>
        /// Indexed string copy of PLU, filled only by the PLU setter.
        /// </summary>
        [SQLite.Indexed]
        [IgnoreDataMember]
        public string PLUAsString { get; set; }

        /// <summary>
        /// No validation attributes, so any string, including null, is accepted as the price group
        /// label.
        /// </summary>
        private string _priceGroup;
        /// <summary>
        /// označení cenové skupiny.
        /// </summary>
        public string PriceGroup
        {
            get { return _priceGroup; }
            set
            {
                _priceGroup = value;
                RaisePropertyChanged(() => PriceGroup);
            }
        }

        /// <summary>
        /// Nullable, but Required makes null fail validation. The Range attribute bounds are
        /// written as strings with a comma before the fraction.
        /// </summary>
        private decimal? _quantity;
        /// <summary>
        /// mnoství položky, max. 10 znaků.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITQuantity")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                // Built from the current Unit at this moment. For example, Quantity 3 with Unit
                // "ks" gives "3 ks"; with a null Unit it gives "3 " because string.Format turns
                // null into an empty string.
                QuantityWithUnitNormalized = string.Format("{0} {1}", Quantity, Unit);
                RaisePropertyChanged(() => Quantity);
                RaisePropertyChanged(() => QuantityWithUnitNormalized);
            }
        }

        private string _unit;
        /// <summary>
        /// Limited to 10 characters. Setting Unit rebuilds the same combined string as Quantity, so
        /// the two properties can be set in either order.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITUnit")]
        [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                // Reads Quantity through its getter, so the result reflects whichever of the two
                // properties was assigned last. A null Quantity with Unit "ks" gives " ks".
                QuantityWithUnitNormalized = string.Format("{0} {1}", Quantity, Unit);
                RaisePropertyChanged(() => Unit);
                RaisePropertyChanged(() => QuantityWithUnitNormalized);
            }
        }

        /// <summary>
        /// Nullable flag, so null (not set) stays distinct from false.
        /// </summary>
        private bool? isSales;
        /// <summary>
        /// příznak, zda se položka prodává (nelze mít součástí objednávky přijaté, dodacího listu přijatého, příjemky a kalkulace).
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITIsSales")]
        public bool? IsSales
        {
            get { return isSales; }
            set
            {
                // The guard compares nullable booleans, so a change from null to false still
                // counts as a change and is announced.
                if (isSales == value) return;
                isSales = value;
                RaisePropertyChanged(() => IsSales);
            }
        }

        /// <summary>
        /// Stored as entered, and nothing in this class applies it to Price, PriceVAT or
        /// TotalPrice.
        /// </summary>
        private decimal _discountPercentage;
        /// <summary>
        /// sleva z ceny v procentech.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITDiscount")]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal DiscountPercentage
        {
            get { return _discountPercentage; }
            set
            {
                _discountPercentage = value;
                RaisePropertyChanged(() => DiscountPercentage);
            }
        }

        /// <summary>
        /// druh položky.
        /// </summary>
        private ItemTemplateTypeEnum _type;
        /// <summary>
        /// Type is read by IsCompleteOrSuite, which AvailableQuantityOnDeviceForUse calls on every
        /// read, so changing Type changes what that getter returns.
        /// </summary>
        [RangeEnum(typeof(ItemTemplateTypeEnum))]
        public ItemTemplateTypeEnum Type
        {
            get { return _type; }
            set
            {
                _type = value;
                RaisePropertyChanged(() => Type);
            }
        }

        /// <summary>
        /// Stored and announced only when it differs from the current value.
        /// </summary>
        private string storagePath;
        public string StoragePath
        {
            get { return storagePath; }
            set
            {
                if (storagePath == value) return;

                storagePath = value;
                RaisePropertyChanged(() => StoragePath);
            }
        }

        /// <summary>
        /// Guid kořenového vidu zásoby
        /// </summary>
        [SQLite.Indexed]
        public Guid? RootWarehouseDivisionGuid { get; set; }

        /// <summary>
        /// GUID vidu zásoby v aplikaci
        /// </summary>
        [SQLite.Indexed]
        public Guid? WarehouseDivisionGuid { get; set; }

        /// <summary>
        /// Limited to 90 characters by the newline-aware length attribute, the same limit as Name.
        /// </summary>
        private string additionalText;
        /// <summary>
        /// Doplňující text polozky.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ITAdditionalText")]
        [StringWithNewlineLengthValidation(90, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string AdditionalText
        {
            get
            {
                return additionalText;
            }
            set
            {
                if (additionalText == value) return;

                additionalText = value;
                RaisePropertyChanged(() => AdditionalText);
            }
        }

        /// <summary>
        /// Note uses the standard StringLength check, while InternalNote below uses the
        /// newline-aware attribute with the same 65535 limit.
        /// </summary>
        private string _note;
        /// <summary>
        /// poznámka, max. 65535 znaków.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "Note")]
        [StringLength(65535, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            get { return _note; }
            set
            {
                // No guard: every assignment raises a notification.
                _note = value;

                RaisePropertyChanged(() => Note);
            }
        }

        /// <summary>
        /// Internal note, validated by the custom newline-aware length attribute.
        /// </summary>
        private string _internalNote;
        /// <summary>
		/// interní poznámka, max. 65535 znaků.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "InternalNote")]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string InternalNote
        {
            get { return _internalNote; }
            set
            {
                _internalNote = value;

                RaisePropertyChanged(() => InternalNote);
            }
        }

        /// <summary>
        /// Nullable and Required, so a null unit price fails validation. The bounds equal
        /// long.MinValue and long.MaxValue divided by 10000, for example -9223372036854775808 /
        /// 10000 = -922337203685477.5808.
        /// </summary>
        private decimal? _unitPrice;
        /// <summary>
        /// prodejní cena za jednotku.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITSellingPrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? UnitPrice
        {
            get { return _unitPrice; }
            set
            {
                // Stored as given; nothing here recalculates Price or TotalPrice from it.
                _unitPrice = value;

                RaisePropertyChanged(() => UnitPrice);
            }
        }

        /// <summary>
        /// Because decimal cannot be null, Required always passes here, and the Range bounds are
        /// the check that applies.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// cena za položku bez daně.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITPrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal Price
        {
            get { return _price; }
            set
            {
                // Price, PriceVAT and TotalPrice are independent fields in this class, so whoever
                // assigns them keeps them consistent with Quantity, UnitPrice and RateVAT.
                _price = value;

                RaisePropertyChanged(() => Price);
            }
        }

        /// <summary>
        /// An int with Required, so it is never null and validation never rejects it for being
        /// missing. The purchase-side VAT rate uses the VatSortType enum instead.
        /// </summary>
        private int _rateVAT;
        /// <summary>
        /// sazba DPH.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITRateVat")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public int RateVAT
        {
            get { return _rateVAT; }
            set
            {
                // Changing the rate does not touch any of the price fields.
                _rateVAT = value;

                RaisePropertyChanged(() => RateVAT);
            }
        }

        /// <summary>
        /// Same bounds and same Required behaviour as Price.
        /// </summary>
        private decimal _priceVAT;
        /// <summary>
        /// cena za jednu položku vèetnì daně v rodné mìnì.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "PriceVAT")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceVAT
        {
            get { return _priceVAT; }
            set
            {
                _priceVAT = value;

                RaisePropertyChanged(() => PriceVAT);
            }
        }

        /// <summary>
        /// Not derived from Quantity and PriceVAT here; it holds whatever value was last assigned.
        /// </summary>
        private decimal _totalPrice;
        /// <summary>
        /// cena za všechny položky s DPH.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITTotalPrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TotalPrice
        {
            get { return _totalPrice; }
            set
            {
                _totalPrice = value;

                RaisePropertyChanged(() => TotalPrice);
            }
        }

        /// <summary>
        /// Flag telling whether the stored prices include VAT. The setter only stores it, so no
        /// price is recalculated when it changes.
        /// </summary>
        private bool _payVAT;
        /// <summary>
        /// je cena s DPH?
        /// </summary>
        public bool PayVAT
        {
            get { return _payVAT; }
            set
            {
                _payVAT = value;

                RaisePropertyChanged(() => PayVAT);
            }
        }

        /// <summary>
        /// Unlike AvailableQuantityOnDevice, this quantity has no IgnoreDataMember, so it takes
        /// part in DataContract serialization.
        /// </summary>
        private decimal? availableQuantityOnApi;
        public decimal? AvailableQuantityOnApi
        {
            get { return availableQuantityOnApi; }
            set
            {
                // The guard compares nullable decimals, so a change between null and 0 counts as a
                // change.
                if (availableQuantityOnApi == value) return;
                availableQuantityOnApi = value;
                RaisePropertyChanged(() => AvailableQuantityOnApi);
            }
        }


        private decimal? availableQuantityOnDevice;
		/// <summary>
		/// Excluded from DataContract serialization but not marked SQLite.Ignore, so it is kept
		/// locally.
		/// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ItemTemplateQuantityOnDevice")]
        [IgnoreDataMember]
        public decimal? AvailableQuantityOnDevice
        {
            get { return availableQuantityOnDevice; }
            set
            {
                if (availableQuantityOnDevice == value) return;
                availableQuantityOnDevice = value;
                RaisePropertyChanged(() => AvailableQuantityOnDevice);
                // This quantity is an input to AvailableQuantityOnDeviceForUse, which has no
                // setter, so bound views of it are told to re-read here.
                RaisePropertyChanged(() => AvailableQuantityOnDeviceForUse);
            }
        }

        private decimal phReservedQuantity;

        /// <summary>
        /// Second input of AvailableQuantityOnDeviceForUse.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ItemTemplatePhReservedQuantity")]
        public decimal PhReservedQuantity
        {
            get { return phReservedQuantity; }
            set
            {
                if (phReservedQuantity == value) return;
                phReservedQuantity = value;
                RaisePropertyChanged(() => PhReservedQuantity);
                // Re-announces the computed quantity for the same reason as the device quantity
                // setter.
                RaisePropertyChanged(() => AvailableQuantityOnDeviceForUse);
            }
        }

        private decimal complaintQuantity;
        /// <summary>
        /// Third value passed to the calculation in AvailableQuantityOnDeviceForUse.
        /// </summary>
        public decimal ComplaintQuantity
        {
            get { return complaintQuantity; }
            set
            {
                if (complaintQuantity == value) return;
                complaintQuantity = value;
                RaisePropertyChanged(() => ComplaintQuantity);
            }
        }

        /// <summary>
        /// Skladové množství z evidence dostupné pro tvorbu dokladu.
        /// </summary>
        private readonly decimal? availableQuantityOnDeviceForUse;

		/// <summary>
		/// Computed on each read and neither stored in SQLite nor serialized.
		/// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ItemTemplateQuantityOnDeviceForUse")]
        [IgnoreDataMember]
        [SQLite.Ignore]
        public decimal? AvailableQuantityOnDeviceForUse
        {
            get
            {
                // Resolves the service from the MvvmCross IoC provider on every read, so
                // IItemTemplateCalculationService must be registered before this getter runs. The
                // three quantities are passed in this fixed order.
                var quantity = Mvx.IoCProvider.Resolve<IItemTemplateCalculationService>()
                    .ComputeAvailableQuantityOnDeviceForUse(AvailableQuantityOnDevice, PhReservedQuantity, ComplaintQuantity);

                // For Complet and Suite types, a negative result becomes null. For example, -2 on
                // a Suite reads as null, while -2 on a Text item stays -2. A null result passes
                // through unchanged for every type.
                if (IsCompleteOrSuite() && quantity.HasValue && quantity.Value < 0) return null;

                return quantity;
            }
        }

        private decimal receivedOrderQuantity;
        /// <summary>
        /// Stored as given; the guard skips notification when the value is equal.
        /// </summary>
        public decimal ReceivedOrderQuantity
        {
            get { return receivedOrderQuantity; }
            set
            {
                if (receivedOrderQuantity == value) return;
                receivedOrderQuantity = value;
                RaisePropertyChanged(() => ReceivedOrderQuantity);
            }
        }

        private RegistrationNumberType registrationNumberType;
        /// <summary>
        /// RangeEnum validation is declared for the registration number type.
        /// </summary>
        [RangeEnum(typeof(RegistrationNumberType))]
        public RegistrationNumberType RegistrationNumberType
        {
            get { return registrationNumberType; }
            set
            {
                if (registrationNumberType == value) return;
                registrationNumberType = value;
                RaisePropertyChanged(() => RegistrationNumberType);
            }
        }

        private List<ItemTemplateSellingPrice> _sellingPrices;
		/// <summary>
		/// Marked SQLite.Ignore, so the list is not a column of this row. The setter replaces the
		/// whole reference, and adding or removing entries raises no notification.
		/// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "ITSellingPrices")]
        [SQLite.Ignore]
        public List<ItemTemplateSellingPrice> SellingPrices
        {
            get { return _sellingPrices; }
            set
            {
                _sellingPrices = value;
                RaisePropertyChanged(() => SellingPrices);
            }
        }

        private List<ItemTemplateToItemTemplateChild> _itemTemplateToItemTemplateChilds;

		/// <summary>
		/// Not stored in this row either. Only assigning a new list is announced.
		/// </summary>
		[SQLite.Ignore]
        public List<ItemTemplateToItemTemplateChild> ItemTemplateToItemTemplateChilds
        {
            get { return _itemTemplateToItemTemplateChilds; }
            set
            {
                _itemTemplateToItemTemplateChilds = value;
                RaisePropertyChanged(() => ItemTemplateToItemTemplateChilds);
            }
        }

		/// <summary>
		/// Display-only value rebuilt by the Quantity and Unit setters. It is neither stored nor
		/// serialized, so it exists only after one of those setters has run.
		/// </summary>
		[IgnoreDataMember]
        [SQLite.Ignore]
        public string QuantityWithUnitNormalized { get; set; }

        private EkasaReturnType ekasaReturnType;

        /// <summary>
        /// Type for return (Ekasa). Not sent to db -> until complaint finished.
        /// </summary>
        [RangeEnum(typeof(EkasaReturnType))]
        public EkasaReturnType EkasaReturnType
        {
            // Announced only when the return type really changes.
            get { return ekasaReturnType; }
            set
            {
                if (ekasaReturnType == value) return;
                ekasaReturnType = value;
                RaisePropertyChanged(() => EkasaReturnType);
            }
        }

        /// <summary>
        /// Nullable, so a template can have no warranty length at all; the custom attribute caps it
        /// at 9999.
        /// </summary>
        private int? warrantyLength;
        /// <summary>
        /// <para>Warranty lenght (number of units).</para>
        /// Max. 9999.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "WarrantyLength")]
		[WarrantyLengthValidation(MaxValue = 9999)]
		public int? WarrantyLength
        {
            get { return warrantyLength; }
            set
            {
                // The nullable comparison treats null and 0 as different values.
                if (warrantyLength == value) return;

                warrantyLength = value;
                RaisePropertyChanged(() => WarrantyLength);
            }
        }

        /// <summary>
        /// WarrantyUnit is kept apart from WarrantyLength, and neither setter checks or changes the
        /// other.
        /// </summary>
        private WarrantyUnitEnum warrantyUnit;
        /// <summary>
        /// Warranty unit.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "WarrantyUnit")]
        [RangeEnum(typeof(WarrantyUnitEnum))]
        public WarrantyUnitEnum WarrantyUnit
        {
            get { return warrantyUnit; }
            set
            {
                if (warrantyUnit == value) return;

                warrantyUnit = value;
                RaisePropertyChanged(() => WarrantyUnit);
            }
        }

        /// <summary>
        /// The backing store is a private auto-property rather than a field, and it behaves like
        /// one here.
        /// </summary>
        private string briefDescription { get; set; }
        /// <summary>
        /// Brief description
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BriefDescription")]
        [StringWithNewlineLengthValidation(64_000, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string BriefDescription
        {
            get { return briefDescription; }
            set
            {
                // All four description setters share this pattern: skip equal values, then store
                // and announce. Each one has a 64000-character newline-aware limit.
                if (briefDescription == value) return;

                briefDescription = value;
                RaisePropertyChanged(() => BriefDescription);
            }
        }

        private string detailedDescription;
        /// <summary>
        /// Detailed description
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DetailedDescription")]
        [StringWithNewlineLengthValidation(64_000, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string DetailedDescription
        {
            get { return detailedDescription; }
            set
            {
                // Skips both the store and the notification when the value is unchanged.
                if (detailedDescription == value) return;

                detailedDescription = value;
                RaisePropertyChanged(() => DetailedDescription);
            }
        }

        private string briefDescriptionInEnglish;
        /// <summary>
        /// Brief description in English
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BriefDescriptionInEnglish")]
        [StringWithNewlineLengthValidation(64_000, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string BriefDescriptionInEnglish
        {
            get { return briefDescriptionInEnglish; }
            set
            {
                // Same guard and the same 64000-character limit as the other descriptions.
                if (briefDescriptionInEnglish == value) return;

                briefDescriptionInEnglish = value;
                RaisePropertyChanged(() => BriefDescriptionInEnglish);
            }
        }

        private string detailedDescriptionInEnglish;
        /// <summary>
        /// Detailed description in English
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DetailedDescriptionInEnglish")]
        [StringWithNewlineLengthValidation(64_000, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string DetailedDescriptionInEnglish
        {
            get { return detailedDescriptionInEnglish; }
            set
            {
                // Same guard and limit as the other three descriptions.
                if (detailedDescriptionInEnglish == value) return;

                detailedDescriptionInEnglish = value;
                RaisePropertyChanged(() => DetailedDescriptionInEnglish);
            }
        }

        /// <summary>
        /// True only when Type is Complet or Suite (brought in by the static using). It decides
        /// whether negative available quantities are hidden as null.
        /// </summary>
        public bool IsCompleteOrSuite() => Type.In(Complet, Suite);

        /// <summary>
        /// Same money bounds as the selling prices; Required has no effect on this non-nullable
        /// decimal.
        /// </summary>
        private decimal purchasePrice;
        /// <summary>
        /// Nákupní cena
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "PurchasePrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PurchasePrice
        {
            get { return purchasePrice; }
            set
            {
                // The guard keeps an equal price from raising a notification.
                if (purchasePrice == value) return;
                purchasePrice = value;
                RaisePropertyChanged(() => PurchasePrice);
            }
        }

        /// <summary>
        /// Purchase counterpart of PayVAT. Like PayVAT, changing it recalculates no price.
        /// </summary>
        private bool purchasePayVat;
        /// <summary>
        /// Nákupní cena s DPH?
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "PurchasePayVat")]
        public bool PurchasePayVat
        {
            get { return purchasePayVat; }
            set
            {
                if (purchasePayVat == value) return;
                purchasePayVat = value;
                RaisePropertyChanged(() => PurchasePayVat);
            }
        }

        /// <summary>
        /// An enum, unlike the int used for the selling RateVAT, and checked by RangeEnum
        /// validation.
        /// </summary>
        private VatSortType purchaseRateVat;
        /// <summary>
        /// Nákupní sazba DPH
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "PurchaseRateVat")]
        [RangeEnum(typeof(VatSortType))]
        public VatSortType PurchaseRateVat
        {
            get { return purchaseRateVat; }
            set
            {
                if (purchaseRateVat == value) return;
                purchaseRateVat = value;
                RaisePropertyChanged(() => PurchaseRateVat);
            }
        }

        /// <summary>
        /// Stored as given; nothing in this class computes it from PurchasePrice.
        /// </summary>
        private decimal weightedPurchasePrice;
        /// <summary>
        /// Vážená nákupní cena.
        /// </summary>
		[Display(ResourceType = typeof(SharedStrings), Name = "WeightedPurchasePrice")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = "FieldRangeValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal WeightedPurchasePrice
        {
            get { return weightedPurchasePrice; }
            set
            {
                if (weightedPurchasePrice == value) return;
                weightedPurchasePrice = value;
                RaisePropertyChanged(() => WeightedPurchasePrice);
            }
        }
    }
}
