/*
 * Holds one business partner as a bindable, validated record. Each property setter stores its
 * backing field and reports the change through RaisePropertyChanged. Attributes carry the length,
 * required, range and format rules. Name, CompanyName and City also keep indexed search copies up
 * to date through NormalizeForSearch. Name and CompanyName both feed the derived
 * CompanyNameOrName, whose own setter refreshes CompanyNameOrNameNormalized, so one name edit can
 * raise two notifications. Some setters compare with the stored value and return early, while the
 * others notify on every assignment, even when the new value equals the old one.
 */
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ForeignKeyAttribute = ServiceStack.DataAnnotations.ForeignKeyAttribute;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Business partner record kept in the local SQLite store and synced; setters raise change
    /// notifications so bound views refresh, and name, company and city setters also refresh their
    /// search copies.
    /// </summary>
    public class BusinessPartner : PhSyncableEntityBase, INoteModel, ICreatedDateSupport, IDocumentAddress, IAddressName, IBusinessPartnerAddress
    {
        /// <summary>
        /// Always holds the value as returned by AdjustZoneForDateWithTime, never the raw assigned
        /// value.
        /// </summary>
        private DateTimeOffset createdDate;

        /// <summary>
        /// Unlike every other property here, assigning CreatedDate raises no change notification,
        /// so bound views are not told about it.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            // Every assignment is passed through AdjustZoneForDateWithTime, so the stored offset
            // is the adjusted one, not necessarily the one the caller supplied.
            set => createdDate = value.AdjustZoneForDateWithTime();
        }

        private string _ic;

        /// <summary>
        /// IC has a custom IcValidation rule but no StringLength limit on this model, so its length
        /// is checked only if IcValidation does so.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPIC))]
        [IcValidation]
        public string IC
        {
            get => _ic;
            // There is no equality check, so assigning the same value again still raises a
            // notification for IC.
            set
            {
                _ic = value;
                RaisePropertyChanged(nameof(IC));
            }
        }

        private string _dic;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPDIC))]
        [StringLength(18, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string DIC
        {
            get => _dic;
            // Notifies on every assignment, including one that repeats the current value.
            set
            {
                _dic = value;
                RaisePropertyChanged(nameof(DIC));
            }
        }

        private string _icdph;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ICDPH))]
        [StringLength(18, MinimumLength = 0, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string ICDPH
        {
            get => _icdph;
            set
            {
                // String == compares by value and is case-sensitive, so changing "abc" to "ABC"
                // counts as a change and raises a notification, while assigning null over null
                // returns here.
                if (_icdph == value) return;
                _icdph = value;
                RaisePropertyChanged(nameof(ICDPH));
            }
        }

        private string companyName;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPCompany))]
        [NameOrCompanyNameValidation]
        [StringLength(255, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string CompanyName
        {
            get => companyName;
            set
            {
                // The early return also skips the derived updates below, so assigning an equal
                // value recomputes nothing and raises nothing.
                if (companyName == value) return;
                companyName = value;
                // The normalized copy is recomputed on every real change; the early return above
                // skips this when the value is unchanged.
                CompanyNameNormalized = companyName.NormalizeForSearch();
                // CompanyNameOrName prefers the company name and falls back to Name when the
                // company name is null, empty or whitespace. Example: CompanyName "  " and Name
                // "Novak" give "Novak".
                CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                // Raised last, after CompanyNameNormalized and CompanyNameOrName are current.
                // Listeners reacting to CompanyName therefore already see the derived values, and
                // the CompanyNameOrName notification, if any, has fired first.
                RaisePropertyChanged(nameof(CompanyName));
            }
        }

        /// <summary>
        /// Indexed search column that is written only through the CompanyName setter and left out
        /// of serialization, so each side derives it locally.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string CompanyNameNormalized { get; set; }

        private string name;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPName))]
        [NameOrCompanyNameValidation]
        [StringLength(64, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Name
        {
            get => name;
            set
            {
                // Equal values return before NameNormalized and CompanyNameOrName are touched.
                if (name == value) return;
                name = value;
                // Kept in step with Name for indexed search; a direct write to NameNormalized is
                // overwritten on the next change of Name.
                NameNormalized = name.NormalizeForSearch();
                // Recomputed here as well as in the CompanyName setter, so the display name
                // follows whichever of the two changes last.
                CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                // As in the CompanyName setter, the derived CompanyNameOrName notification fires
                // before this one.
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Indexed search copy derived from Name and never serialized.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public string NameNormalized { get; set; }

        private string _division;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPOddeleni))]
        [StringLength(32, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Division
        {
            get => _division;
            set
            {
                // Division has no equality check, so every assignment notifies. Its length limit
                // of 32 is only enforced when the model is validated.
                _division = value;
                RaisePropertyChanged(nameof(Division));
            }
        }

        /// <summary>
        /// Ulice + č. pop, č. or. pro fakt: 64 znaků
        /// </summary>
        private string _street;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPStreet))]
        [StringLength(64, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Street
        {
            get => _street;
            set
            {
                // Street, like the other attribute-limited fields, accepts any length here, and
                // the 64-character limit applies only during validation.
                _street = value;
                RaisePropertyChanged(nameof(Street));
            }
        }

        private string _zip;

        /// <summary>
        /// ZIP must pass both ZipValidation and the 15-character limit.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPZIP))]
        [ZipValidation]
        [StringLength(15, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string ZIP
        {
            get => _zip;
            set
            {
                _zip = value;
                RaisePropertyChanged(nameof(ZIP));
            }
        }

        private string city;

        /// <summary>
        /// City and Country are the only fields marked as required on this model.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldRequiredValidation")]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPCity))]
        [StringLength(45, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string City
        {
            get => city;
            set
            {
                // Returning on an equal value keeps CityNormalized from being recomputed
                // needlessly.
                if (city == value) return;
                city = value;
                // Search copy of City, refreshed only when the value actually changes.
                CityNormalized = city.NormalizeForSearch();
                // Raised after CityNormalized is refreshed, so the search copy is current when
                // listeners run.
                RaisePropertyChanged(nameof(City));
            }
        }

        /// <summary>
        /// Derived from City, indexed for search and excluded from serialization.
        /// </summary>
        [IgnoreDataMember]
        [Indexed]
        public string CityNormalized { get; set; }

        private string _country;

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings by default, and the length
        /// limit of 2 rejects any value of three or more characters.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldRequiredValidation")]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPCountry))]
        [StringLength(2, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Country
        {
            get => _country;
            set
            {
                _country = value;
                RaisePropertyChanged(nameof(Country));
            }
        }

        private string _email;

        /// <summary>
        /// Email must satisfy both EmailValidation and the 98-character limit.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPEmail))]
        [EmailValidation]
        [StringLength(98, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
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

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPPhone))]
        [StringLength(40, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Phone
        {
            // Phone allows 40 characters while MobilePhone below allows 24.
            get => _phone;
            set
            {
                _phone = value;
                RaisePropertyChanged(nameof(Phone));
            }
        }

        private string _mobilePhone;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPMobile))]
        [StringLength(24, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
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

        /// <summary>
        /// Fax has no Display or validation attributes, so model validation places no length limit
        /// on it.
        /// </summary>
        public string Fax
        {
            get => _fax;
            set
            {
                _fax = value;
                RaisePropertyChanged(nameof(Fax));
            }
        }

        /// <summary>
        /// Webova adresa: 96 znaků
        /// </summary>
        private string web;

        /// <summary>
        /// Web is limited to 96 characters and, unlike most address fields, skips the notification
        /// when the value is unchanged.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SettingsWeb))]
        [StringLength(96, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Web
        {
            get => web;
            set
            {
                if (web == value) return;
                web = value;
                RaisePropertyChanged(nameof(Web));
            }
        }

        private string _note;

        /// <summary>
        /// The length check on notes goes through StringWithNewlineLengthValidation rather than
        /// plain StringLength.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Note))]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Note
        {
            // The note text itself is not changed by the setter, and newline handling happens only
            // in the validation attribute.
            get => _note;
            set
            {
                _note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        private string _internalNote;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.InternalNote))]
        [StringWithNewlineLengthValidation(65535, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string InternalNote
        {
            // InternalNote shares the same 65535 newline-aware limit as Note but is a separate
            // field.
            get => _internalNote;
            set
            {
                _internalNote = value;
                RaisePropertyChanged(nameof(InternalNote));
            }
        }

        private string _sellingPriceType;

        /// <summary>
        /// SellingPriceType holds up to 10 characters and notifies on every assignment.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BPSellingPriceType))]
        [StringLength(10, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string SellingPriceType
        {
            get => _sellingPriceType;
            set
            {
                _sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        private string companyNameOrName;

        /// <summary>
        /// Derived display name that is excluded from serialization and recomputed from CompanyName
        /// or Name; assigning it directly lasts only until one of those changes.
        /// </summary>
        [IgnoreDataMember]
        public string CompanyNameOrName
        {
            get => companyNameOrName;
            set
            {
                // This check keeps the chain cheap. When Name changes but CompanyName is not
                // blank, the Name setter assigns the same CompanyName here, so this returns
                // without normalizing or notifying. For example, with CompanyName "Acme", changing
                // Name from "A" to "B" leaves CompanyNameOrName as "Acme", and nothing fires.
                if (companyNameOrName == value) return;
                companyNameOrName = value;
                // The normalized form is refreshed together with the value, so the two never
                // differ after a real change.
                CompanyNameOrNameNormalized = companyNameOrName.NormalizeForSearch();
                RaisePropertyChanged(nameof(CompanyNameOrName));
            }
        }

        /// <summary>
        /// Derived from CompanyNameOrName and not serialized.
        /// </summary>
        [IgnoreDataMember]
        public string CompanyNameOrNameNormalized { get; set; }

        private string number;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Number))]
        [StringLength(20, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Number
        {
            get => number;
            set
            {
                // Skips the notification when the same number is assigned again.
                if (number == value) return;
                number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        private string contract;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Contract))]
        [StringLength(12, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Contract
        {
            get => contract;
            set
            {
                // Contract allows 12 characters and skips equal assignments.
                if (contract == value) return;
                contract = value;
                RaisePropertyChanged(nameof(Contract));
            }
        } 

        /// <summary>
        /// Null is the default and means no limit has been set. Zero is a distinct, valid value.
        /// </summary>
        private int? dueDateLimit;

        /// <summary>
        /// Accepts 0 to 2000 inclusive; null passes the range check because Range skips null
        /// values.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DueDateLimit))]
        [Range(typeof(int), "0", "2000", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldRangeValidation")]
        public int? DueDateLimit
        {
            get => dueDateLimit;
            set
            {
                // Nullable equality treats null and 0 as different, so changing null to 0 raises a
                // notification, while null to null returns here.
                if (dueDateLimit == value) return;
                dueDateLimit = value;
                RaisePropertyChanged(nameof(DueDateLimit));
            }
        }

        private string message;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Message))]
        [StringLength(64, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Message
        {
            get => message;
            set
            {
                // Message allows up to 64 characters and notifies only on a real change.
                if (message == value) return;
                message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        private string keys;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Keys))]
        [StringLength(255, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Keys
        {
            get => keys;
            set
            {
                // Keys is compared as a whole string, so reordering its content still counts as a
                // change.
                if (keys == value) return;
                keys = value;
                RaisePropertyChanged(nameof(Keys));
            }
        }

        private string groups;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Groups))]
        [StringLength(255, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = "FieldLengthValidation")]
        public string Groups
        {
            get => groups;
            set
            {
                // Groups allows up to 255 characters and notifies only on a real change.
                if (groups == value) return;
                groups = value;
                RaisePropertyChanged(nameof(Groups));
            }
        }

        private Guid? paymentTypeGuid;

        /// <summary>
        /// Only this Guid carries a ForeignKey attribute, here the ServiceStack one aliased at the
        /// top. CentreGuid, ActivityGuid and CurrencyGuid below have none.
        /// </summary>
        [ForeignKey(typeof(PaymentType))]
        public Guid? PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                // Guid? equality returns here when both are null or both hold the same Guid, and
                // assigning null over a set value counts as a change.
                if (paymentTypeGuid == value) return;
                paymentTypeGuid = value;
                RaisePropertyChanged(nameof(PaymentTypeGuid));
            }
        }

        private Guid? centreGuid;

        public Guid? CentreGuid
        {
            get => centreGuid;
            set
            {
                // Same nullable comparison as PaymentTypeGuid, so only real changes notify.
                if (centreGuid == value) return;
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
                // Null and a set Guid differ, so clearing the value raises a notification.
                if (activityGuid == value) return;
                activityGuid = value;
                RaisePropertyChanged(nameof(ActivityGuid));
            }
        }

        private Guid? currencyGuid;

        public Guid? CurrencyGuid
        {
            get => currencyGuid;
            set
            {
                // Notifies only when the currency reference actually changes.
                if (currencyGuid == value) return;
                currencyGuid = value;
                RaisePropertyChanged(nameof(CurrencyGuid));
            }
        }

        private bool isCustomer;

        public bool IsCustomer
        {
            get => isCustomer;
            set
            {
                // IsCustomer and IsSupplier are independent flags, so a partner can be both or
                // neither.
                if (isCustomer == value) return;
                isCustomer = value;
                RaisePropertyChanged(nameof(IsCustomer));
            }
        }

        private bool isSupplier;

        public bool IsSupplier
        {
            get => isSupplier;
            set
            {
                // Returns on an equal value, so toggling to the current state raises nothing.
                if (isSupplier == value) return;
                isSupplier = value;
                RaisePropertyChanged(nameof(IsSupplier));
            }
        }

        /// <summary>
        /// The backing field's name differs from the property name. As an enum field, it starts at
        /// the enum's zero value until assigned.
        /// </summary>
        private DocumentVariableSymbolSourceEnum documentVariableSymbolSourceType;

        /// <summary>
        /// Must be a defined enum member, and DocumentVariableSymbolSourceValidation adds its own
        /// rule on top of that.
        /// </summary>
        [RangeEnum(typeof(DocumentVariableSymbolSourceEnum))]
        [DocumentVariableSymbolSourceValidation]
        public DocumentVariableSymbolSourceEnum DocumentVariableSymbolSource
        {
            get => documentVariableSymbolSourceType;
            set
            {
                // Equal enum values return before notifying. Values outside the defined members
                // are still stored and are caught only by RangeEnum during validation.
                if (documentVariableSymbolSourceType == value) return;
                documentVariableSymbolSourceType = value;
                RaisePropertyChanged(nameof(DocumentVariableSymbolSource));
            }
        }
    }
}
