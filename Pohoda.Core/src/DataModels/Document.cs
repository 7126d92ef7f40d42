/*
 * Defines the shared header for a document with a typed item list. The header holds the number and
 * date, partner and delivery addresses, price and VAT totals, rounding settings, and relation
 * flags. Each setter stores its value and calls RaisePropertyChanged, often also for derived
 * display members such as ZIPCity, CompanyNameOrName, PriceWithRounding, GridPrice and
 * IsDeletable, so bindings refresh them. Setting DocumentNumber, CompanyName or Name also rebuilds
 * search-normalized copies kept in indexed SQLite columns. [Ignore] keeps a member out of the
 * SQLite table and [IgnoreDataMember] keeps it out of data-contract serialization, which separates
 * stored, serialized and code-only members. Derived classes supply DocumentType and may override
 * the virtual text, grid, price, status and relation members.
 */
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using SQLite;
using Velsara.Calculations.VatCalculation.Constants;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
using Pohoda.Core;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// The type parameter gives each document kind a strongly typed item list. Because
    /// TDocumentItem is constrained to DocumentItem, the explicit IDocument.Items below can return
    /// that list as IEnumerable&lt;IDocumentItem&gt; through covariance.
    /// </summary>
    public abstract class Document<TDocumentItem> : PhSyncableEntityBase, IDocument
        where TDocumentItem : DocumentItem
    {
        /// <summary>
        /// Each concrete document returns its own fixed kind. It is not serialized, and RangeEnum
        /// limits it to defined DocumentTypeEnum values when validation runs.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public abstract DocumentTypeEnum DocumentType { get; }

        #region Document properties

        /// <summary>
        /// Backing field for Date; it only ever holds values that have passed through
        /// AdjustKindForDate in the setter.
        /// </summary>
        private DateTime date;
        [Required]
        [IssuedInvoiceCorrectiveTaxDocumentDateDueValidation]
        public DateTime Date
        {
            get => date;
            set
            {
                // The incoming value is adjusted before the equality check, so the comparison uses
                // the adjusted form. An assignment that adjusts to the already stored date returns
                // early and raises no notification.
                value = value.AdjustKindForDate();
                if (date == value)
                    return;

                date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }

        /// <summary>
        /// The StringLength and Required rules here, like those on the other string members, are
        /// checked only when validation runs. The setter itself accepts any string.
        /// </summary>
        private string documentNumber;
        [Display(Name = nameof(SharedStrings.DocDocumentNumber), ResourceType = typeof(SharedStrings))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DocumentNumber
        {
            get => documentNumber;
            set
            {
                // An identical assignment returns here, leaving both the number and its normalized
                // search copy untouched.
                if (documentNumber == value)
                    return;

                documentNumber = value;
                // The indexed search copy is rebuilt on every real change of the number, so
                // searches by DocumentNumberNormalized follow the current number.
                DocumentNumberNormalized = documentNumber.NormalizeForSearch();
                RaisePropertyChanged(nameof(DocumentNumberNormalized));
                RaisePropertyChanged(nameof(DocumentNumber));
            }
        }

        private string contract;
        [Display(Name = nameof(SharedStrings.DocContractNumber), ResourceType = typeof(SharedStrings))]
        [StringLength(12, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Contract
        {
            get => contract;
            set
            {
                // Setters without an equality check, such as this one, raise a notification on
                // every assignment, even when the value is the same.
                contract = value;
                RaisePropertyChanged(nameof(Contract));
            }
        }

        /// <summary>
        /// Still a stored string property, but any use of it from other code raises a compiler
        /// warning that carries the PaymentTypeGuid message.
        /// </summary>
        private string paymentType;
        [Display(Name = nameof(SharedStrings.DocPaymentType), ResourceType = typeof(SharedStrings))]
        [StringLength(20, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Obsolete("Use PaymentTypeGuid instead.")]
        public virtual string PaymentType
        {
            get => paymentType;
            set
            {
                if (paymentType == value)
                    return;

                paymentType = value;
                RaisePropertyChanged(nameof(PaymentType));
            }
        }

        /// <summary>
        /// Indexed SQLite column holding the search form of DocumentNumber. It is excluded from
        /// serialization and is refreshed by the DocumentNumber setter.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string DocumentNumberNormalized { get; set; }

        /// <summary>
        /// Protected so that derived classes overriding Text can read and write the backing value
        /// directly.
        /// </summary>
        protected string text;
        [Display(Name = nameof(SharedStrings.DocHeaderText), ResourceType = typeof(SharedStrings))]
        [StringWithNewlineLengthValidation(240, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [RequiredStringValidation(IsNullAllowed = false, ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public virtual string Text
        {
            get => text;
            set
            {
                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        private Guid? businessPartnerGuid;
        [Display(Name = nameof(SharedStrings.DocHeaderBP), ResourceType = typeof(SharedStrings))]
        public Guid? BusinessPartnerGuid
        {
            get => businessPartnerGuid;
            set
            {
                // Compares nullable Guids, so assigning null when the value is already null also
                // returns without a notification.
                if (businessPartnerGuid == value)
                    return;

                businessPartnerGuid = value;
                RaisePropertyChanged(nameof(BusinessPartnerGuid));
            }
        }
        private string note;
        [Display(Name = nameof(SharedStrings.Note), ResourceType = typeof(SharedStrings))]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            get => note;
            set
            {
                note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        private string internalNote;
        [Display(Name = nameof(SharedStrings.InternalNote), ResourceType = typeof(SharedStrings))]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string InternalNote
        {
            get => internalNote;
            set
            {
                internalNote = value;
                RaisePropertyChanged(nameof(InternalNote));
            }
        }

        /// <summary>
        /// [Ignore] keeps the item list out of the header's SQLite row, so items are not stored
        /// with it. AtLeastOneDocumentItemValidation checks the list when the document is
        /// validated.
        /// </summary>
        private List<TDocumentItem> _items;
        [Display(Name = nameof(SharedStrings.DocumenItems), ResourceType = typeof(SharedStrings))]
        [AtLeastOneDocumentItemValidation]
        [Ignore]
        public List<TDocumentItem> Items
        {
            // The setter keeps the given list instance without copying it. Adding or removing
            // items in that list raises no notification; only replacing the whole list does.
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Returns the same list object, viewed as IEnumerable&lt;IDocumentItem&gt;. It is null
        /// whenever Items is null.
        /// </summary>
        IEnumerable<IDocumentItem> IDocument.Items => this.Items;
        #endregion

        #region Addressbook properties

        private string companyName;
        [Display(Name = nameof(SharedStrings.BPCompany), ResourceType = typeof(SharedStrings))]
        [StringLength(255, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string CompanyName
        {
            get => companyName;
            set
            {
                if (companyName == value)
                    return;

                companyName = value;
                // The normalized company name is refreshed first because the next statement reads
                // it.
                CompanyNameNormalized = companyName.NormalizeForSearch();
                // Prefers the normalized company name and falls back to NameNormalized. The Name
                // setter recomputes the same expression, so the result does not depend on which of
                // the two is assigned first. Example: with Name "Beta" and CompanyName "", the
                // value is the normalized "Beta"; setting CompanyName to "Alpha" switches it to
                // the normalized "Alpha".
                CompanyNameOrNameNormalized = string.IsNullOrWhiteSpace(CompanyNameNormalized)
                    ? NameNormalized
                    : CompanyNameNormalized;
                RaisePropertyChanged(nameof(CompanyName));
                // CompanyNameOrName is computed from the raw fields, so it is notified here too.
                RaisePropertyChanged(nameof(CompanyNameOrName));
                RaisePropertyChanged(nameof(CompanyNameOrNameNormalized));
            }
        }

        /// <summary>
        /// Indexed search column for CompanyName. It is set by the CompanyName setter and is not
        /// serialized.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string CompanyNameNormalized { get; set; }

        /// <summary>
        /// Indexed column combining the two normalized names. Both the CompanyName and Name setters
        /// keep it current, so one index can search by company or by personal name.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string CompanyNameOrNameNormalized { get; set; }

        private string _division;
        [Display(Name = nameof(SharedStrings.BPOddeleni), ResourceType = typeof(SharedStrings))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Division
        {
            get => _division;
            set
            {
                _division = value;
                RaisePropertyChanged(nameof(Division));
            }
        }

        private string name;
        [Display(Name = nameof(SharedStrings.BPName), ResourceType = typeof(SharedStrings))]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                    return;

                name = value;
                // Unlike CompanyNameNormalized, this normalized value is not a stored column. It
                // is set here and nowhere else.
                NameNormalized = name.NormalizeForSearch();
                // Same fallback rule as in the CompanyName setter. A non-blank normalized company
                // name wins; otherwise the normalized personal name is used.
                CompanyNameOrNameNormalized = string.IsNullOrWhiteSpace(CompanyNameNormalized)
                    ? NameNormalized
                    : CompanyNameNormalized;
                RaisePropertyChanged(nameof(Name));
                RaisePropertyChanged(nameof(CompanyNameOrNameNormalized));
                RaisePropertyChanged(nameof(CompanyNameOrName));
            }
        }

        /// <summary>
        /// Starts as an empty string and is written only by the Name setter. It therefore stays
        /// empty until Name receives a value different from the current one.
        /// </summary>
        [Ignore]
        public string NameNormalized { get; private set; } = string.Empty;

        private string _street;
        [Display(Name = nameof(SharedStrings.BPStreet), ResourceType = typeof(SharedStrings))]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Street
        {
            get => _street;
            set
            {
                _street = value;
                RaisePropertyChanged(nameof(Street));
            }
        }

        private string _zip;
        [Display(Name = nameof(SharedStrings.BPZIP), ResourceType = typeof(SharedStrings))]
        [StringLength(15, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string ZIP
        {
            get => _zip;
            set
            {
                _zip = value;
                RaisePropertyChanged(nameof(ZIP));
                // ZIPCity is built from ZIP, so its display must refresh as well; the City setter
                // does the same.
                RaisePropertyChanged(nameof(ZIPCity));
            }
        }

        private string _city;
        [Display(Name = nameof(SharedStrings.BPCity), ResourceType = typeof(SharedStrings))]
        [StringLength(45, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string City
        {
            get => _city;
            set
            {
                _city = value;
                RaisePropertyChanged(nameof(City));
                RaisePropertyChanged(nameof(ZIPCity));
            }
        }

        private string _country;
        [Display(Name = nameof(SharedStrings.BPCountry), ResourceType = typeof(SharedStrings))]
        [StringLength(2, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Country
        {
            get => _country;
            set
            {
                // Only a real change of the code reaches the CountryText notification below.
                if (_country == value)
                    return;

                _country = value;
                RaisePropertyChanged(nameof(Country));
                RaisePropertyChanged(nameof(CountryText));
            }
        }

        /// <summary>
        /// Code-only display text for Country; it is neither stored nor serialized.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string CountryText
        {
            get
            {
                // Looks up the code in the shared App.Session country list on every read; nothing
                // is cached here.
                CountryComboItem countryComboItem = App.Session.Countries.FindByCode(Country);
                // An unknown or unset code yields an empty string instead of a name.
                if (countryComboItem == null)
                    return string.Empty;

                return countryComboItem.Name;
            }
        }

        private string _ic;
        [Display(Name = nameof(SharedStrings.BPIC), ResourceType = typeof(SharedStrings))]
        [StringLength(15, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string IC
        {
            get => _ic;
            set
            {
                _ic = value;
                RaisePropertyChanged(nameof(IC));
            }
        }

        private string _dic;
        [Display(Name = nameof(SharedStrings.BPDIC), ResourceType = typeof(SharedStrings))]
        [StringLength(18, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DIC
        {
            get => _dic;
            set
            {
                _dic = value;
                RaisePropertyChanged(nameof(DIC));
            }
        }

        private string _icdph;
        /// <summary>
        /// MinimumLength = 0 allows an empty string; the limit applies only to the upper length of
        /// 18.
        /// </summary>
        [Display(Name = nameof(SharedStrings.ICDPH), ResourceType = typeof(SharedStrings))]
        [StringLength(18, MinimumLength = 0, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string ICDPH
        {
            get => _icdph;
            set
            {
                // Unlike IC and DIC, this setter skips identical assignments.
                if (_icdph == value)
                    return;

                _icdph = value;
                RaisePropertyChanged(nameof(ICDPH));
            }
        }

        private string _email;
        [Display(Name = nameof(SharedStrings.BPEmail), ResourceType = typeof(SharedStrings))]
        [StringLength(98, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Email
        {
            get => _email;
            set
            {
                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        private string _phone;
        [Display(Name = nameof(SharedStrings.BPPhone), ResourceType = typeof(SharedStrings))]
        [StringLength(40, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Phone
        {
            get => _phone;
            set
            {
                _phone = value;
                RaisePropertyChanged(nameof(Phone));
            }
        }

        private string _mobilePhone;
        [Display(Name = nameof(SharedStrings.BPMobile), ResourceType = typeof(SharedStrings))]
        [StringLength(24, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string MobilePhone
        {
            get => _mobilePhone;
            set
            {
                _mobilePhone = value;
                RaisePropertyChanged(nameof(MobilePhone));
            }
        }
        private string _fax;
        [StringLength(24, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Fax
        {
            get => _fax;
            set
            {
                _fax = value;
                RaisePropertyChanged(nameof(Fax));
            }
        }
        #endregion

        #region Additional addressbook properties

        /// <summary>
        /// Example: CompanyName "Alpha" gives "Alpha"; CompanyName "  " with Name "Beta" gives
        /// "Beta". Whitespace-only company names count as empty.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public string CompanyNameOrName => string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;

        /// <summary>
        /// Builds the postal line of the partner address from ZIP, Country and City.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public string ZIPCity
        {
            get
            {
                string result = string.Empty;

                if (!string.IsNullOrWhiteSpace(ZIP))
                {
                    // Only a five-character ZIP for the exact uppercase codes "CZ" or "SK" gets a
                    // space after its third character. The length is counted on the raw string,
                    // with no trimming.
                    if (ZIP.Length == 5 && (Country == "CZ" || Country == "SK"))
                    {
                        // Example: ZIP "12345", Country "SK", City "Town" gives "123 45 Town".
                        // With Country "DE" the result is "12345 Town".
                        result += $"{ZIP.Insert(3, " ")} ";
                    }
                    else
                    {
                        result += $"{ZIP} ";
                    }
                }

                // A null City adds nothing, so ZIP "12345" with Country "CZ" and no city gives
                // "123 45 " with a trailing space. A blank ZIP leaves only the city.
                result += City;

                return result;
            }
        }

        #endregion

        #region Calculation properties

        private VatCalculationMethodEnum vatCalculationMethod;
        /// <summary>
        /// RangeEnum restricts the method to defined VatCalculationMethodEnum values during
        /// validation.
        /// </summary>
        [RangeEnum(typeof(VatCalculationMethodEnum))]
        public VatCalculationMethodEnum VatCalculationMethod
        {
            get => vatCalculationMethod;
            set
            {
                if (vatCalculationMethod == value)
                    return;

                vatCalculationMethod = value;
                RaisePropertyChanged(nameof(VatCalculationMethod));
            }
        }

        private decimal price;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal Price
        {
            get => price;
            set
            {
                if (price == value)
                    return;

                price = value;
                RaisePropertyChanged(nameof(Price));
                // PriceWithRounding is derived from Price, so it must be notified whenever Price
                // changes.
                RaisePropertyChanged(nameof(PriceWithRounding));
            }
        }

        /// <summary>
        /// The low, high and third price bands and their VAT amounts are stored independently.
        /// Nothing in this class keeps them consistent with Price or TotalPriceWithVAT, and their
        /// setters notify only themselves.
        /// </summary>
        private decimal _priceLow;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceLow
        {
            get => _priceLow;
            set
            {
                _priceLow = value;
                RaisePropertyChanged(nameof(PriceLow));
            }
        }

        private decimal _priceLowVAT;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceLowVAT
        {
            get => _priceLowVAT;
            set
            {
                _priceLowVAT = value;
                RaisePropertyChanged(nameof(PriceLowVAT));
            }
        }

        private decimal _priceHigh;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceHigh
        {
            get => _priceHigh;
            set
            {
                _priceHigh = value;
                RaisePropertyChanged(nameof(PriceHigh));
            }
        }

        private decimal _priceHighVat;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceHighVAT
        {
            get => _priceHighVat;
            set
            {
                _priceHighVat = value;
                RaisePropertyChanged(nameof(PriceHighVAT));
            }
        }

        private decimal _priceThird;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceThird
        {
            get => _priceThird;
            set
            {
                _priceThird = value;
                RaisePropertyChanged(nameof(PriceThird));
            }
        }

        private decimal _priceThirdVAT;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceThirdVAT
        {
            get => _priceThirdVAT;
            set
            {
                _priceThirdVAT = value;
                RaisePropertyChanged(nameof(PriceThirdVAT));
            }
        }

        /// <summary>
        /// Protected so that derived overrides of TotalPriceWithVAT can work with the stored value.
        /// </summary>
        protected decimal _totalPriceWithVAT;
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public virtual decimal TotalPriceWithVAT
        {
            get => _totalPriceWithVAT;
            set
            {
                if (_totalPriceWithVAT == value)
                    return;

                _totalPriceWithVAT = value;
                RaisePropertyChanged(nameof(TotalPriceWithVAT));
                // GridPrice returns TotalPriceWithVAT by default, so grids showing it need this
                // notification. An override of GridPrice based on other values gets no
                // notification from this class.
                RaisePropertyChanged(nameof(GridPrice));
            }
        }

        /// <summary>
        /// Null RoundingAmount counts as zero. Example: Price 100.40 with RoundingAmount -0.40
        /// gives 100.00, and Price 100.40 with no rounding amount gives 100.40.
        /// </summary>
        [IgnoreDataMember]
        public decimal PriceWithRounding => Price + (RoundingAmount ?? 0);

        #endregion

        #region Rounding properties

        private DateTimeOffset createdDate;
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            // Every assigned value passes through AdjustZoneForDateWithTime before it is stored.
            // This setter raises no change notification, unlike most others in the class.
            set => createdDate = value.AdjustZoneForDateWithTime();
        }

        private decimal? roundingAmount;
        public decimal? RoundingAmount
        {
            get => roundingAmount;
            set
            {
                if (roundingAmount == value)
                    return;

                roundingAmount = value;
                RaisePropertyChanged(nameof(RoundingAmount));
                // Keeps PriceWithRounding in step when only the rounding part changes.
                RaisePropertyChanged(nameof(PriceWithRounding));
            }
        }

        /// <summary>
        /// RoundingDocument and RoundingVAT are stored as nullable integers and are not interpreted
        /// anywhere in this class.
        /// </summary>
        private int? roundingDocument;
        public int? RoundingDocument
        {
            get => roundingDocument;
            set
            {
                if (roundingDocument == value)
                    return;

                roundingDocument = value;
                RaisePropertyChanged(nameof(RoundingDocument));
            }
        }

        private int? roundingVAT;
        public int? RoundingVAT
        {
            get => roundingVAT;
            set
            {
                if (roundingVAT == value)
                    return;

                roundingVAT = value;
                RaisePropertyChanged(nameof(RoundingVAT));
            }
        }

        private bool? calculateVAT;
        public bool? CalculateVAT
        {
            get => calculateVAT;
            set
            {
                // The comparison is three-valued, so changing null to false counts as a change and
                // raises a notification.
                if (calculateVAT == value)
                    return;

                calculateVAT = value;
                RaisePropertyChanged(nameof(CalculateVAT));
            }
        }

        #endregion

        #region Delivery address properties

        /// <summary>
        /// When this link is empty but any delivery field is filled, HasUnlinkedDeliveryAddress
        /// reports true.
        /// </summary>
        private Guid? _deliveryAddressGuid;
        public Guid? DeliveryAddressGuid
        {
            get => _deliveryAddressGuid;
            set
            {
                _deliveryAddressGuid = value;
                RaisePropertyChanged(nameof(DeliveryAddressGuid));
            }
        }

        private string _deliveryCompanyName;
        public string DeliveryCompanyName
        {
            get => _deliveryCompanyName;
            set
            {
                _deliveryCompanyName = value;
                RaisePropertyChanged(nameof(DeliveryCompanyName));
                // The combined delivery name depends on this field, so it is notified too; the
                // DeliveryName setter does the same.
                RaisePropertyChanged(nameof(DeliveryCompanyNameOrName));
            }
        }

        private string _deliveryName;
        public string DeliveryName
        {
            get => _deliveryName;
            set
            {
                _deliveryName = value;
                RaisePropertyChanged(nameof(DeliveryName));
                RaisePropertyChanged(nameof(DeliveryCompanyNameOrName));
            }
        }

        [IgnoreDataMember]
        public string DeliveryCompanyNameOrName
        {
            get
            {
                // Example: DeliveryCompanyName "Alpha" wins over DeliveryName "Beta". A
                // whitespace-only company name falls through to DeliveryName, which may itself be
                // null.
                if (!string.IsNullOrWhiteSpace(DeliveryCompanyName))
                {
                    return DeliveryCompanyName;
                }

                return DeliveryName;
            }
        }

        /// <summary>
        /// Same formatting rule as ZIPCity, applied to DeliveryZIP, DeliveryCountry and
        /// DeliveryCity. For example, "12345" with "CZ" and "Town" gives "123 45 Town".
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string DeliveryZipCity
        {
            get
            {
                string result = string.Empty;

                if (!string.IsNullOrWhiteSpace(DeliveryZIP))
                {
                    if (DeliveryZIP.Length == 5 && (DeliveryCountry == "CZ" || DeliveryCountry == "SK"))
                    {
                        result += $"{DeliveryZIP.Insert(3, " ")} ";
                    }
                    else
                    {
                        result += $"{DeliveryZIP} ";
                    }
                }

                result += DeliveryCity;

                return result;
            }
        }

        private string _deliveryDivision;
        public string DeliveryDivision
        {
            get => _deliveryDivision;
            set
            {
                _deliveryDivision = value;
                RaisePropertyChanged(nameof(DeliveryDivision));
            }
        }

        private string _deliveryStreet;
        public string DeliveryStreet
        {
            get => _deliveryStreet;
            set
            {
                _deliveryStreet = value;
                RaisePropertyChanged(nameof(DeliveryStreet));
            }
        }

        private string _deliveryZip;
        public string DeliveryZIP
        {
            get => _deliveryZip;
            set
            {
                _deliveryZip = value;
                RaisePropertyChanged(nameof(DeliveryZIP));
                RaisePropertyChanged(nameof(DeliveryZipCity));
            }
        }

        private string _deliveryCity;
        public string DeliveryCity
        {
            get => _deliveryCity;
            set
            {
                _deliveryCity = value;
                RaisePropertyChanged(nameof(DeliveryCity));
                RaisePropertyChanged(nameof(DeliveryZipCity));
            }
        }

        private string _deliveryCountry;
        public string DeliveryCountry
        {
            get => _deliveryCountry;
            set
            {
                _deliveryCountry = value;
                RaisePropertyChanged(nameof(DeliveryCountry));
                RaisePropertyChanged(nameof(DeliveryCountryText));
            }
        }

        [Ignore]
        [IgnoreDataMember]
        public string DeliveryCountryText
        {
            get
            {
                // Looks up the delivery country in the shared session list each time it is read.
                var countryComboItem = App.Session.Countries.FindByCode(DeliveryCountry);
                if (countryComboItem == null)
                    return string.Empty;

                // The country name is shown only when it differs from the partner's Country.
                // Example: Country "CZ" and DeliveryCountry "SK" give the listed name for "SK",
                // while two equal codes give an empty string. The comparison is case-sensitive.
                if (!DeliveryCountry.Equals(this.Country))
                {
                    return countryComboItem?.Name;
                }
                else return string.Empty;
            }
        }

        private string _deliveryPhone;
        public string DeliveryPhone
        {
            get => _deliveryPhone;
            set
            {
                _deliveryPhone = value;
                RaisePropertyChanged(nameof(DeliveryPhone));
            }
        }

        private string _deliveryEmail;
        public string DeliveryEmail
        {
            get => _deliveryEmail;
            set
            {
                _deliveryEmail = value;
                RaisePropertyChanged(nameof(DeliveryEmail));
            }
        }

        /// <summary>
        /// True only when no DeliveryAddressGuid is set and at least one delivery field is
        /// non-empty. IsNullOrEmpty is used, so a field holding only spaces counts as filled.
        /// Example: no Guid and DeliveryCity "Town" gives true; setting a Guid makes it false
        /// whatever the fields hold.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public bool HasUnlinkedDeliveryAddress
            => !DeliveryAddressGuid.HasValue &&
               (!DeliveryName.IsNullOrEmpty() ||
                !DeliveryCity.IsNullOrEmpty() ||
                !DeliveryCompanyName.IsNullOrEmpty() ||
                !DeliveryCountry.IsNullOrEmpty() ||
                !DeliveryDivision.IsNullOrEmpty() ||
                !DeliveryEmail.IsNullOrEmpty() ||
                !DeliveryPhone.IsNullOrEmpty() ||
                !DeliveryStreet.IsNullOrEmpty() ||
                !DeliveryZIP.IsNullOrEmpty());

        #endregion

        #region Multi-client properties
        public Guid? CreatedByClientId { get; set; }
        #endregion

        #region Calculated/aggregated relation properties

        /// <summary>
        /// The relation flags in this region are neither stored nor serialized. Each new instance
        /// starts with false until some caller assigns the flag after loading.
        /// </summary>
        private bool hasRelationToInvoice = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToInvoice
        {
            get => hasRelationToInvoice;
            set
            {
                if (hasRelationToInvoice == value)
                    return;

                hasRelationToInvoice = value;
                RaisePropertyChanged(nameof(HasRelationToInvoice));
                // Each relation flag also notifies IsDeletable. In this class IsDeletable depends
                // only on PhSyncDate, but it is virtual, so a derived override may use these
                // flags.
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        private bool hasRelationToAdvanceInvoice = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToAdvanceInvoice
        {
            get => hasRelationToAdvanceInvoice;
            set
            {
                if (hasRelationToAdvanceInvoice == value)
                    return;

                hasRelationToAdvanceInvoice = value;
                RaisePropertyChanged(nameof(HasRelationToAdvanceInvoice));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        private bool hasRelationToIssueSlip = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToIssueSlip
        {
            get => hasRelationToIssueSlip;
            set
            {
                if (hasRelationToIssueSlip == value)
                    return;

                hasRelationToIssueSlip = value;
                RaisePropertyChanged(nameof(HasRelationToIssueSlip));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        private bool hasRelationToSaleVoucher = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToSaleVoucher
        {
            get => hasRelationToSaleVoucher;
            set
            {
                if (hasRelationToSaleVoucher == value)
                    return;

                hasRelationToSaleVoucher = value;
                RaisePropertyChanged(nameof(HasRelationToSaleVoucher));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        private bool hasRelationToReceivedOrder = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToReceivedOrder
        {
            get => hasRelationToReceivedOrder;
            set
            {
                if (hasRelationToReceivedOrder == value)
                    return;

                hasRelationToReceivedOrder = value;
                RaisePropertyChanged(nameof(HasRelationToReceivedOrder));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        private bool hasRelationToIssuedOffer = false;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToIssuedOffer
        {
            get => hasRelationToIssuedOffer;
            set
            {
                if (hasRelationToIssuedOffer == value)
                    return;

                hasRelationToIssuedOffer = value;
                RaisePropertyChanged(nameof(HasRelationToIssuedOffer));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        /// <summary>
        /// This flag defaults to true, unlike the relation flags above, which default to false.
        /// </summary>
        private bool hasAllItemsWithZeroDeliveredQuantity = true;
        [IgnoreDataMember]
        [Ignore]
        public bool HasAllItemsWithZeroDeliveredQuantity
        {
            get => hasAllItemsWithZeroDeliveredQuantity;
            set
            {
                if (hasAllItemsWithZeroDeliveredQuantity == value)
                    return;

                hasAllItemsWithZeroDeliveredQuantity = value;
                RaisePropertyChanged(nameof(HasAllItemsWithZeroDeliveredQuantity));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }

        #endregion

        #region Grid display properties

        /// <summary>
        /// Grid display defaults: black price colour, the VAT-inclusive total as price, the
        /// document date, and no date caption. Derived documents may override each of them.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual Color GridPriceColor => Colors.GeneralBlackColor;

        [IgnoreDataMember]
        [Ignore]
        public virtual decimal GridPrice => TotalPriceWithVAT;

        /// <summary>
        /// Mirrors Date by default; a change to Date notifies only Date, not GridDate.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public virtual DateTime GridDate => Date;

        [IgnoreDataMember]
        [Ignore]
        public virtual string GridDateTitle => string.Empty;

        #endregion

        #region Local

        /// <summary>
        /// Every document is cloneable unless a derived class overrides this.
        /// </summary>
        public virtual bool IsCloneable => true;

        private Guid? centreGuid;
        public Guid? CentreGuid
        {
            get => centreGuid;
            set
            {
                if (centreGuid == value)
                    return;

                centreGuid = value;
                RaisePropertyChanged(nameof(CentreGuid));
            }
        }

        private Guid? activityGuid;
        public Guid? ActivityGuid
        {
            get => activityGuid;
            set
            {
                if (activityGuid == value)
                    return;

                activityGuid = value;
                RaisePropertyChanged(nameof(ActivityGuid));
            }
        }

        private string currencySymbol;
        /// <summary>
        /// Currency symbol - short cut CZK or currency symbol in foreign currency (e.g. EUR)
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string CurrencySymbol
        {
            // The first read of an unset symbol stores the home currency shortcut in the field. A
            // later assignment of that same shortcut then returns early without raising a
            // notification.
            get => currencySymbol ?? (currencySymbol = SharedStrings.HomeCurrencyShortcut);
            set
            {
                if (currencySymbol == value)
                    return;

                currencySymbol = value;
                RaisePropertyChanged(nameof(CurrencySymbol));
            }
        }

        private bool isDocumentSynchronizationToPhEnabled = false;
        /// <summary>
        /// A stored, equality-checked flag that starts as false.
        /// </summary>
        public bool IsDocumentSynchronizationToPhEnabled
        {
            get => isDocumentSynchronizationToPhEnabled;
            set
            {
                if (isDocumentSynchronizationToPhEnabled == value) return;
                isDocumentSynchronizationToPhEnabled = value;
                RaisePropertyChanged(nameof(IsDocumentSynchronizationToPhEnabled));
            }
        }

        #endregion

        #region Local - code-only properties

        /// <summary>
        /// True only while PhSyncDate is null or the minimum value, as tested by IsNullOrMinValue.
        /// Once a sync date is recorded, the document reports itself as not deletable unless a
        /// derived class overrides this.
        /// </summary>
        public override bool IsDeletable => PhSyncDate.IsNullOrMinValue();

        /// <summary>
        /// The date is visible by default; derived documents can hide it by overriding this.
        /// </summary>
        public virtual bool IsDateVisible => true;

        /// <summary>
        /// Code-only status that reports Paid unless a derived document overrides it. It is neither
        /// stored nor serialized, and RangeEnum limits overrides to defined DocumentPaymentStatus
        /// values.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentPaymentStatus))]
        public virtual DocumentPaymentStatus PaymentStatus => DocumentPaymentStatus.Paid;

        #endregion
    }
}
