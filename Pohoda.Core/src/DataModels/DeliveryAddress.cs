/*
 * A business partner's delivery address, linked by BusinessPartnerGuid, with validated address and
 * contact fields. Setting CompanyName or Name refreshes that field's normalized search copy and
 * recomputes CompanyNameOrName. CompanyNameOrName in turn refreshes its own normalized copy, so
 * the derived strings follow the names as long as they change through these setters. Only the two
 * name setters and CompanyNameOrName skip unchanged values; every other setter notifies on each
 * assignment. CreatedDate stores a zone-adjusted value and raises no notification.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.DataModels
{
    public class DeliveryAddress : PhSyncableEntityBase, ICreatedDateSupport, IBusinessPartnerAddress, IAddressName
    {
        #region Backing fields

        private int _pohodaId;

        private Guid _businessPartnerGuid;

        private string companyName;

        private string name;

        private string _division;

        private string _country;

        private string _street;

        private string _zip;

        private string _city;

        private string _phone;

        private string _email;

        private bool _isDefault;

        private DateTimeOffset createdDate;

        private string companyNameOrName;

        #endregion Backing fields

        /// <summary>
        /// The setter stores the result of AdjustZoneForDateWithTime rather than the raw value, and
        /// raises no property-changed notification.
        /// </summary>
        public DateTimeOffset CreatedDate
        {
            get { return createdDate;}
            set
            {
                createdDate = value.AdjustZoneForDateWithTime();
            }
        }

        /// <summary>
        /// No equality guard, so each assignment notifies even when the value is unchanged. The
        /// same holds for every setter below except the name setters.
        /// </summary>
        public int PohodaId
        {
            get
            {
                return _pohodaId;
            }

            set
            {
                _pohodaId = value;
                RaisePropertyChanged(nameof(PohodaId));
            }
        }

        public Guid BusinessPartnerGuid
        {
            get
            {
                return _businessPartnerGuid;
            }
            set
            {
                _businessPartnerGuid = value;
                RaisePropertyChanged(nameof(BusinessPartnerGuid));
            }
        }

        /// <summary>
        /// NameOrCompanyNameValidation sits on both CompanyName and Name. The length limit here is
        /// 255 characters, against 64 for Name.
        /// </summary>
        [Display(Name = nameof(SharedStrings.BPCompany), ResourceType = typeof(SharedStrings))]
        [NameOrCompanyNameValidation]
        [StringLength(255, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string CompanyName
        {
	        get => this.companyName;
	        set
            {
                if (companyName == value)
                {
                    return;
                }
                this.companyName = value;
                // Refreshes the indexed search copy from the value just stored.
                this.CompanyNameNormalized = this.companyName.NormalizeForSearch();
                // The backing field is assigned first because this line reads CompanyName through
                // its getter; computing it earlier would use the old name. Example: with Name
                // "Depot", setting CompanyName to "   " makes CompanyNameOrName "Depot", while
                // setting it to "North Store" makes it "North Store". The combined value's
                // notification is raised before the one for CompanyName.
                this.CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                RaisePropertyChanged(nameof(CompanyName));
            }
        }

        [Display(Name = nameof(SharedStrings.BPName), ResourceType = typeof(SharedStrings))]
        [NameOrCompanyNameValidation]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
	        get => this.name;
	        set
            {
                if (name == value)
                {
                    return;
                }
                this.name = value;
                this.NameNormalized = this.name.NormalizeForSearch();
                // Name only matters here while CompanyName is null or whitespace. With a non-blank
                // CompanyName the result is unchanged, and the CompanyNameOrName setter returns
                // early.
                this.CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                RaisePropertyChanged(nameof(Name));
            }
        }

        [Display(Name = nameof(SharedStrings.BPOddeleni), ResourceType = typeof(SharedStrings))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Division
        {
            get
            {
                return _division;
            }
            set
            {
                _division = value;
                RaisePropertyChanged(nameof(Division));
            }
        }

        [Display(Name = nameof(SharedStrings.BPStreet), ResourceType = typeof(SharedStrings))]
        [StringLength(64, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Street
        {
            get
            {
                return _street;
            }
            set
            {
                _street = value;
                RaisePropertyChanged(nameof(Street));
            }
        }

        [Display(Name = nameof(SharedStrings.BPZIP), ResourceType = typeof(SharedStrings))]
        [ZipValidation]
        [StringLength(15, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string ZIP
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
                RaisePropertyChanged(nameof(ZIP));
            }
        }

        [Display(Name = nameof(SharedStrings.BPCity), ResourceType = typeof(SharedStrings))]
        [StringLength(45, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
                RaisePropertyChanged(nameof(City));
            }
        }

        [Display(Name = nameof(SharedStrings.BPPhone), ResourceType = typeof(SharedStrings))]
        [StringLength(40, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
                RaisePropertyChanged(nameof(Phone));
            }
        }

        [Display(Name = nameof(SharedStrings.BPEmail), ResourceType = typeof(SharedStrings))]
        [EmailValidation]
        [StringLength(98, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged(nameof(Email));
            }
        }

        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                _isDefault = value;
                RaisePropertyChanged(nameof(IsDefault));
            }
        }
        
        /// <summary>
        /// The only Required field in this class. Required rejects null, empty and whitespace
        /// strings, and StringLength caps the value at 2 characters.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        [Display(Name = nameof(SharedStrings.BPCountry), ResourceType = typeof(SharedStrings))]
        [StringLength(2, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Country
        {
            get
            {
                return _country;
            }
            set
            {
                _country = value;
                RaisePropertyChanged(nameof(Country));
            }
        }

        /// <summary>
        /// Derived by the name setters but also publicly settable. IgnoreDataMember keeps it out of
        /// serialization, but without Ignore it is still a SQLite column.
        /// </summary>
        [IgnoreDataMember]
        public string CompanyNameOrName
        {
	        get => this.companyNameOrName;
	        set
            {
                if (companyNameOrName == value)
                {
                    return;
                }

                this.companyNameOrName = value;
                // Runs only when the combined value actually changes, so the normalized copy is
                // refreshed once per real change.
                CompanyNameOrNameNormalized = this.companyNameOrName.NormalizeForSearch();
                RaisePropertyChanged(nameof(CompanyNameOrName));
            }
        }

        /// <summary>
        /// Stored, unlike the serialization-ignored computed members, but without an Indexed
        /// attribute, unlike the two normalized copies below.
        /// </summary>
        [IgnoreDataMember]
        public string CompanyNameOrNameNormalized { get; set; }

        [Indexed]
        [IgnoreDataMember]
        public string CompanyNameNormalized { get; set; }

        [Indexed]
        [IgnoreDataMember]
        public string NameNormalized { get; set; }

        /// <summary>
        /// Always true. Ignore and IgnoreDataMember keep this and the combo text out of both the
        /// table and the serialized form.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public bool IsDeleteable => true;

        /// <summary>
        /// Filters CompanyNameOrName and Division with WhereNotNullOrWhitespace and joins the rest
        /// with ", ". ToString returns the same text.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public string DeliveryAddressComboItemText =>
            Enumerables.Create(CompanyNameOrName, Division).WhereNotNullOrWhitespace().JoinStringsWith(", ");

        public override string ToString()
        {
            return DeliveryAddressComboItemText;
        }
    }
}
