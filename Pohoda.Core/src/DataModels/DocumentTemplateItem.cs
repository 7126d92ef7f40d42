/*
 * Holds one line item of a document template as an entity that can be stored, serialised and
 * bound. The SQLite attributes mark what is indexed or left out of the table, and the
 * data-contract attributes mark what is left out of serialisation. The DataAnnotations attributes
 * carry the validation rules, with messages and display names taken from SharedStrings resources.
 * Every stored value sits in a private field behind a property whose setter calls
 * RaisePropertyChanged from the base class after a change. QuantityWithUnit and TotalPriceWithVat
 * are computed on each read, and no setter here raises a notification for them, so a bound view of
 * those two must be refreshed some other way.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Line item of a reusable document template. Every setter returns early on an equal value, so
    /// PropertyChanged is raised only on a real change.
    /// </summary>
    public class DocumentTemplateItem : SyncableEntityBase, IWarrantySupport, IRegistrationNumberWithExpirationSupport
    {
        /// <summary>
        /// Each backing field is assigned only in its own property setter, except currencySymbol,
        /// which the CurrencySymbol getter also fills; keeping writes in the setters keeps the
        /// equality check and the notification together.
        /// </summary>
        private Guid documentTemplateGuid;
        private Guid? itemTemplateGuid;
        private ItemTemplateTypeEnum itemTemplateType;
        private string code;
        private string text;
        private decimal? quantity;
        private string unit;
        private decimal discountPercentage;
        private decimal? unitPrice;
        private decimal price;
        private int rateVat;
        private bool payVat;
        private decimal priceVat;
        private int order;
        private bool reverseCharge;
        private Guid? parentItemGuid;
        private int relationType;
        private Guid? centreGuid;
        private Guid? activityGuid;
        private string note;
        private decimal unitPriceInForeignCurrency;
        private decimal priceInForeignCurrency;
        private decimal priceVatInForeignCurrency;
        private RegistrationNumberType itemTemplateRegistrationNumberType;
        private string currencySymbol;
        private WarrantyUnitEnum warrantyUnit;
        private int? warrantyLength;
        private Guid? registrationNumberGuid;
        private string registrationNumberName;
        private DateTime? expirationDate;

        /// <summary>
        /// Indexed because items are looked up by the template they belong to.
        /// </summary>
        [Indexed]
        public Guid DocumentTemplateGuid
        {
            get => documentTemplateGuid;
            set
            {
                // The same early return guards every setter below: the field stays as it was and
                // no notification is raised, so writing back an unchanged value produces no change
                // event.
                if (documentTemplateGuid == value)
                {
                    return;
                }
                documentTemplateGuid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unlike DocumentTemplateGuid, this link is nullable and not indexed, so an item may have
        /// no item template and lookups by it get no index.
        /// </summary>
        public Guid? ItemTemplateGuid
        {
            get => itemTemplateGuid;
            set
            {
                // Lifted equality on Guid? makes two nulls compare equal, so clearing an already
                // cleared link raises nothing, while null against any Guid counts as a change.
                if (itemTemplateGuid == value)
                {
                    return;
                }
                itemTemplateGuid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// RangeEnum rejects integer values that are not defined members of ItemTemplateTypeEnum,
        /// such as a value cast from stored data.
        /// </summary>
        [RangeEnum(typeof(ItemTemplateTypeEnum))]
        public ItemTemplateTypeEnum ItemTemplateType
        {
            get => itemTemplateType;
            set
            {
                // Enum values compare by their underlying number, so an undefined value that
                // differs from the current one is still stored and raised here; only validation
                // through RangeEnum rejects it later.
                if (itemTemplateType == value)
                {
                    return;
                }
                itemTemplateType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// StringLength treats null as valid, so Code may be absent; only a string longer than 64
        /// characters fails.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITCode))]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Code
        {
            get => code;
            set
            {
                // String == is ordinal and case-sensitive, so changing "abc" to "ABC" raises a
                // notification, and so does switching between null and an empty string.
                if (code == value)
                {
                    return;
                }
                code = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Text has no Required, so a null or empty name passes validation; only a length over 90
        /// fails.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITName))]
        [StringLength(90, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Text
        {
            get => text;
            set
            {
                if (text == value)
                {
                    return;
                }
                text = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The range strings use a comma as the decimal separator, so they parse as intended only
        /// under a culture that reads the comma that way. The bounds allow 18 integer digits and 10
        /// decimal places.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITQuantity))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(
            typeof(decimal),
            "-999999999999999999,9999999999",
            "999999999999999999,9999999999",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal? Quantity
        {
            get => quantity;
            set
            {
                // Decimal equality ignores scale: with 2.5 stored, assigning 2.50 compares equal
                // and returns early, so the field keeps 2.5 rather than the new scale.
                if (quantity == value)
                {
                    return;
                }
                quantity = value;
                RaisePropertyChanged();
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITUnit))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Unit
        {
            // Unit allows at most 10 characters, and QuantityWithUnit skips it when it is blank.
            get => unit;
            set
            {
                if (unit == value)
                {
                    return;
                }
                unit = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// This is the same wide range as Quantity, so a percentage above 100 or below zero still
        /// passes validation here.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITDiscount))]
        [Range(
            typeof(decimal),
            "-999999999999999999,9999999999",
            "999999999999999999,9999999999",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal DiscountPercentage
        {
            // Being non-nullable, the discount defaults to 0 and has a value without any Required
            // attribute.
            get => discountPercentage;
            set
            {
                if (discountPercentage == value)
                {
                    return;
                }
                discountPercentage = value;
                RaisePropertyChanged();
            }
        }

        //Cena bez DPH + sleva
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITUnitPrice))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal? UnitPrice
        {
            // Required makes a null unit price fail validation, unlike Price and PriceVat, which
            // cannot be null. The bounds allow 15 integer digits and four decimal places, but
            // Range compares only the value, so a number with more decimals inside the bounds
            // still passes.
            get => unitPrice;
            set
            {
                if (unitPrice == value)
                {
                    return;
                }
                unitPrice = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Required adds nothing for a non-nullable decimal, because 0 always counts as present.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITPrice))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal Price
        {
            // Price uses the same four-decimal bounds as UnitPrice, PriceVat and the three
            // foreign-currency amounts.
            get => price;
            set
            {
                if (price == value)
                {
                    return;
                }
                price = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Required never fails on an int, so a rate of 0 passes.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ITRateVat))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int RateVat
        {
            // With no Range attribute, any int is accepted, including negative rates.
            get => rateVat;
            set
            {
                if (rateVat == value)
                {
                    return;
                }
                rateVat = value;
                RaisePropertyChanged();
            }
        }

        //Platce DPH
        public bool PayVat
        {
            // A plain flag with no validation; nothing in this class reads it to derive another
            // value.
            get => payVat;
            set
            {
                if (payVat == value)
                {
                    return;
                }
                payVat = value;
                RaisePropertyChanged();
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.PriceVat))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal PriceVat
        {
            // PriceVat is held apart from Price, and nothing here adds the two; TotalPriceWithVat
            // adds only the foreign-currency pair.
            get => priceVat;
            set
            {
                if (priceVat == value)
                {
                    return;
                }
                priceVat = value;
                RaisePropertyChanged();
            }
        }

        // Podle něj se polozka umistuje ve sloupci
        public int Order
        {
            // Order has no validation or uniqueness check here, so two items of the same template
            // can hold the same Order value.
            get => order;
            set
            {
                if (order == value)
                {
                    return;
                }
                order = value;
                RaisePropertyChanged();
            }
        }

        //Nastaveni prenesena dan
        public bool ReverseCharge
        {
            // The flag is stored as given; this class changes no VAT amount when it flips.
            get => reverseCharge;
            set
            {
                if (reverseCharge == value)
                {
                    return;
                }
                reverseCharge = value;
                RaisePropertyChanged();
            }
        }

        //Aoviazanie, nadradena pol. z prevodky(z doletej)
        public Guid? ParentItemGuid
        {
            // Nullable link to another item; nothing in this class checks what the Guid points to.
            get => parentItemGuid;
            set
            {
                if (parentItemGuid == value)
                {
                    return;
                }
                parentItemGuid = value;
                RaisePropertyChanged();
            }
        }

        //Typ vazby, pri prevode z doletej sa naplni

        public int RelationType
        {
            // A plain int with no RangeEnum check, so any number is accepted.
            get => relationType;
            set
            {
                if (relationType == value)
                {
                    return;
                }
                relationType = value;
                RaisePropertyChanged();
            }
        }

        //Stredisko
        public Guid? CentreGuid
        {
            // Centre and activity links are optional; null and a Guid compare unequal, so setting
            // or clearing either one raises a notification.
            get => centreGuid;
            set
            {
                if (centreGuid == value)
                {
                    return;
                }
                centreGuid = value;
                RaisePropertyChanged();
            }
        }

        //Cinnost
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
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Note has the same 90-character limit as Text and is optional.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Note))]
        [StringLength(90, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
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
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The three foreign-currency amounts have Range but no Required, and as non-nullable
        /// decimals they default to 0; PriceInForeignCurrency and PriceVatInForeignCurrency feed
        /// TotalPriceWithVat.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemUnitPriceInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal UnitPriceInForeignCurrency
        {
            get => unitPriceInForeignCurrency;
            set
            {
                // Decimal equality ignores scale here too, so assigning 10.50 over a stored 10.5
                // is not stored.
                if (unitPriceInForeignCurrency == value)
                {
                    return;
                }
                unitPriceInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal PriceInForeignCurrency
        {
            get => priceInForeignCurrency;
            set
            {
                if (priceInForeignCurrency == value)
                {
                    return;
                }
                priceInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Changing this or PriceInForeignCurrency changes TotalPriceWithVat, yet only this
        /// property's own notification is raised.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceVatInForeignCurrency))]
        [Range(
            typeof(decimal),
            "-922337203685477,5808",
            "922337203685477,5807",
            ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings)
        )]
        public decimal PriceVatInForeignCurrency
        {
            get => priceVatInForeignCurrency;
            set
            {
                if (priceVatInForeignCurrency == value)
                {
                    return;
                }
                priceVatInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// RangeEnum guards this enum the same way as ItemTemplateType.
        /// </summary>
        [RangeEnum(typeof(RegistrationNumberType))]
        public RegistrationNumberType ItemTemplateRegistrationNumberType
        {
            get => itemTemplateRegistrationNumberType;
            set
            {
                if (itemTemplateRegistrationNumberType == value)
                {
                    return;
                }
                itemTemplateRegistrationNumberType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CurrencySymbol is not stored or serialised. When it is null, the getter fills it with
        /// the home currency shortcut without raising PropertyChanged.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string CurrencySymbol
        {
            // Because the setter compares against the field, not the getter, assigning the home
            // currency shortcut while the field is still null counts as a change and raises a
            // notification. Reading first and then assigning the same text raises nothing.
            // Assigning null clears the cached value, so the next read loads the resource again;
            // once cached, a later change of the resource value is not seen.
            get => currencySymbol ?? (currencySymbol = SharedStrings.HomeCurrencyShortcut);
            set
            {
                if (currencySymbol == value)
                {
                    return;
                }
                currencySymbol = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Quantity is formatted with at most two decimals, so 1.005 prints as "1" and 2.5 as
        /// "2.5". A null quantity or a blank unit is dropped, which leaves no stray space: 3 with
        /// "ks" gives "3 ks", and null with "ks" gives "ks".
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual string QuantityWithUnit
        {
            // The quantity text comes from ToString with the current culture, so the decimal
            // separator follows it: 2.5 reads "2,5" under a culture that uses a comma. The
            // remaining parts are joined with a single space.
            get => string.Join(
                " ",
                Enumerables.Create(new[]
                {
                    Quantity?.ToString("0.##"),
                    Unit,
                }).WhereNotNullOrWhitespace()
            );
        }

        /// <summary>
        /// The total uses only the foreign-currency amounts. Example: a price of 100 plus 21 VAT
        /// gives 121. It is not raised when either part changes.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public decimal TotalPriceWithVat => PriceInForeignCurrency + PriceVatInForeignCurrency;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.WarrantyUnit))]
        [RangeEnum(typeof(WarrantyUnitEnum))]
        public WarrantyUnitEnum WarrantyUnit
        {
            // RangeEnum rejects undefined warranty units; the unit cannot be null, so it keeps the
            // enum's default value even when WarrantyLength is null.
            get => warrantyUnit;
            set
            {
                if (warrantyUnit == value)
                {
                    return;
                }
                warrantyUnit = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Checked by WarrantyLengthValidation, not by a Range attribute.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.WarrantyLength))]
        [WarrantyLengthValidation]
        public int? WarrantyLength
        {
            // Null and 0 are different values here, so changing null to 0 raises a notification;
            // WarrantyLengthValidation decides what each means to validation.
            get => warrantyLength;
            set
            {
                if (warrantyLength == value)
                {
                    return;
                }
                warrantyLength = value;
                RaisePropertyChanged();
            }
        }

        public Guid? RegistrationNumberGuid
        {
            // The registration number is held both as a nullable link and as a name; nothing here
            // keeps the two in step, so each setter changes only its own value.
            get => registrationNumberGuid;
            set
            {
                if (registrationNumberGuid == value)
                {
                    return;
                }
                registrationNumberGuid = value;
                RaisePropertyChanged();
            }
        }

        public string RegistrationNumberName
        {
            // No StringLength applies, so this class sets no length limit on the name.
            get => registrationNumberName;
            set
            {
                if (registrationNumberName == value)
                {
                    return;
                }
                registrationNumberName = value;
                RaisePropertyChanged();
            }
        }

        public DateTime? ExpirationDate
        {
            // DateTime equality compares ticks and ignores Kind, so assigning the same moment with
            // a different Kind returns early and leaves the old Kind stored.
            get => expirationDate;
            set
            {
                if (expirationDate == value)
                {
                    return;
                }
                expirationDate = value;
                RaisePropertyChanged();
            }
        }
    }
}
