/*
 * Describes a price level: code and name, type, validity mode with optional from and to dates,
 * percentage margin, rebate and discount, whether prices include VAT, a rounding value, and an
 * optional currency with its exchange rate. Each setter skips a value equal to the stored one and
 * otherwise calls RaisePropertyChanged. The Code setter also rebuilds the indexed CodeNormalized
 * search key, and the date setters pass their input through AdjustKindForDate before comparing.
 * CurrencyCode is kept out of storage and serialization, falls back to
 * SharedStrings.DefaultCurrencyCode when unset, and ToString uses it to label the level.
 */
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Cenová hladina
    /// </summary>
    public class SellingPrice : PhSyncableEntityBase
    {
        #region private properties

        /// <summary>
        /// Only the nullable fields can hold "not set"; on a new instance _rounding is 0 and
        /// _isVatIncluded is false.
        /// </summary>
        private string _code;
        private string _name;
        private SellingPriceTypeEnum _type;
        private SellingPriceValidityTypeEnum _validityType;
        private DateTime? _validFrom;
        private DateTime? _validTo;
        private decimal? _margin;
        private decimal? _rebate;
        private decimal? _discount;
        private bool _isVatIncluded;
        private decimal _rounding;
        private Guid? currencyGuid;
        private decimal? _exchangeRate;
        /// <summary>
        /// Stays null until assigned; the CurrencyCode getter substitutes the shared default code
        /// in that case.
        /// </summary>
        private string currencyCode;
        #endregion private properties

        #region public properties

        /// <summary>
        /// Kód cenové hladiny
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceCode))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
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
                // The normalized search key is recomputed only here, so assigning CodeNormalized
                // directly leaves it out of step with Code until Code next changes.
                CodeNormalized = _code.NormalizeForSearch();
                RaisePropertyChanged(nameof(Code));
                RaisePropertyChanged(nameof(CodeNormalized));
            }
        }

        /// <summary>
        /// [IgnoreDataMember] keeps the key out of data-contract serialization and [Indexed] gives
        /// it a SQLite index, so searches by normalized code use this column.
        /// </summary>
        [IgnoreDataMember]
        [Indexed]
        public string CodeNormalized { get; set; }

        /// <summary>
        /// Název cenové hladiny
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceName))]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Typ cenové hladiny: skladové zásoby nebo standardní zboží
        /// </summary>

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceType))]
        [RangeEnum(typeof(SellingPriceTypeEnum))]
        public SellingPriceTypeEnum Type
        {
            get => _type;
            set
            {
                if (_type == value)
                {
                    return;
                }

                _type = value;
                RaisePropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Způsob platnosti cen. Pevné období nebo datumem načtené ceník
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceValidityType))]
        [RangeEnum(typeof(SellingPriceValidityTypeEnum))]
        public SellingPriceValidityTypeEnum ValidityType
        {
            get => _validityType;
            set
            {
                if (_validityType == value)
                {
                    return;
                }

                _validityType = value;
                RaisePropertyChanged(nameof(ValidityType));
            }
        }

        /// <summary>
        /// Datum platnosti ceny cenové hladiny od
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceValidFrom))]
        public DateTime? ValidFrom
        {
            get => _validFrom;
            set
            {
                // The input is adjusted before the comparison, so two inputs that adjust to the
                // same DateTime raise nothing, and the stored value is always the adjusted one.
                value = value.AdjustKindForDate();
                if (_validFrom == value)
                {
                    return;
                }

                _validFrom = value;
                RaisePropertyChanged(nameof(ValidFrom));
            }
        }

        /// <summary>
        /// Datum platnosti ceny cenové hladiny do
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceValidTo))]
        public DateTime? ValidTo
        {
            get => _validTo;
            set
            {
                // Adjusted the same way as ValidFrom before comparing and storing.
                value = value.AdjustKindForDate();
                if (_validTo == value)
                {
                    return;
                }

                _validTo = value;
                RaisePropertyChanged(nameof(ValidTo));
            }
        }

        /// <summary>
        /// Marže ve valutových cenách v % ke standardní ceně
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceMargin))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? Margin
        {
            get => _margin;
            set
            {
                // Null and 0 are distinct here, so clearing to null or setting 0 each count as a
                // change; 10 and 10.00 compare equal, so a change of scale alone is ignored.
                if (_margin == value)
                {
                    return;
                }

                _margin = value;
                RaisePropertyChanged(nameof(Margin));
            }
        }

        /// <summary>
        /// Rabat ve valutových cenách v % vůči standardní ceně cenové hladině
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceRebate))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? Rebate
        {
            get => _rebate;
            set
            {
                if (_rebate == value)
                {
                    return;
                }

                _rebate = value;
                RaisePropertyChanged(nameof(Rebate));
            }
        }

        /// <summary>
        /// Sleva ve valutových cenách v % vůči standardní ceně cenové hladiny
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceDiscount))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? Discount
        {
            get => _discount;
            set
            {
                if (_discount == value)
                {
                    return;
                }

                _discount = value;
                RaisePropertyChanged(nameof(Discount));
            }
        }

        /// <summary>
        /// Zda cena cenové hladiny zobrazena s daní či bez daně
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceIsVatIncluded))]
        public bool IsVatIncluded
        {
            get => _isVatIncluded;
            set
            {
                if (_isVatIncluded == value)
                {
                    return;
                }

                _isVatIncluded = value;
                RaisePropertyChanged(nameof(IsVatIncluded));
            }
        }

        /// <summary>
        /// Zaokrouhlovací hodnota přepočtené standardní ceny (viz Externí vstup/Ceníky) vůči EK, maximálně na dvě desetinná místa
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceRounding))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal Rounding
        {
            get => _rounding;
            set
            {
                // Non-nullable, so a new level starts at 0; the setter stores the value as given
                // and does not round it to two decimals.
                if (_rounding == value)
                {
                    return;
                }

                _rounding = value;
                RaisePropertyChanged(nameof(Rounding));
            }
        }

        /// <summary>
        /// Guid měny pro hodnotu v cenové hladině na cenovém dokladu nebo na kartě zboží
        /// </summary>
        public Guid? CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                // Not linked to CurrencyCode: changing the GUID neither updates nor raises
                // CurrencyCode, which a caller sets separately.
                if (currencyGuid == value)
                {
                    return;
                }

                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }

        /// <summary>
        /// Kurz hodnot vyjádřených v cenové hladině vůči domácí měně
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SellingPriceExchangeRate))]
        [Range(typeof(decimal), "-999999999999999999,9999999999", "999999999999999999,9999999999", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate {
            get => _exchangeRate;
            set
            {
                // Same nullable decimal comparison as Margin: null versus 0 is a change, 1.5
                // versus 1.50 is not.
                if (_exchangeRate == value)
                {
                    return;
                }

                _exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }

        /// <summary>
        /// [IgnoreDataMember] and [Ignore] keep this out of serialization and the SQLite table, so
        /// it holds only what a caller sets in memory.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public string CurrencyCode
        {
            // A null field reads as SharedStrings.DefaultCurrencyCode; an empty string is not null
            // and is returned unchanged.
            get => currencyCode ?? SharedStrings.DefaultCurrencyCode;
            set
            {
                // Compares with the raw field, not the getter: while the field is null, assigning
                // the default code stores it and raises a change even though the getter returns
                // the same text before and after.
                if (currencyCode == value)
                {
                    return;
                }

                currencyCode = value;
                RaisePropertyChanged(nameof(CurrencyCode));
            }
        }
        #endregion public properties

        public override string ToString()
        {
            // A suffix is added unless CurrencyCode is null or whitespace. Example: Code "VIP"
            // with currency "EUR" gives "VIP (EUR)"; with currencyCode set to "" the getter
            // returns "" and the result is "VIP".
            var currencySuffix = CurrencyCode.IsNullOrWhiteSpace() ? string.Empty : $" ({CurrencyCode})";
            return $"{Code}{currencySuffix}";
        }
    }
}
