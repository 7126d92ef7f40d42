/*
 * Bindable document address holding partner identifiers, name, postal and contact data, plus a
 * nested delivery address, with data-annotation rules on the fields. Setters store the value and
 * call RecordBase's RaisePropertyChanged for the property. The CompanyName and Name setters also
 * rebuild CompanyNameOrName, a display name that prefers the company name and falls back to the
 * personal name. The ICDPH, CompanyName, Name, City and CompanyNameOrName setters return early on
 * an equal value. The other field-backed setters notify on every assignment, repeats included.
 * DeliveryAddress is a plain auto-property and gives no notification when it is replaced.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataTypes
{
    public class DocumentAddress : RecordBase, IDocumentAddress, IAddressName
    {
        /// <summary>
        /// Backing fields; each is written only by its own property setter.
        /// </summary>
        private string ic;
        private string dic;
        private string icdph;
        private string companyName;
        private string name;
        private string division;
        private string street;
        private string zip;
        private string city;
        private string country;
        private string email;
        private string phone;
        private string mobilePhone;
        private string companyNameOrName;

        /// <summary>
        /// IC is limited to 15 characters and checked by IcValidation; its setter notifies even
        /// when the same value is assigned again.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BPIC")]
        [IcValidation]
        [StringLength(15, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string IC
        {
            get => ic;
            set
            {
                ic = value;
                RaisePropertyChanged(() => IC);
            }
        }

        /// <summary>
        /// DIC is limited to 18 characters and has no format attribute; like IC, it notifies on
        /// every assignment.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BPDIC")]
        [StringLength(18, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string DIC
        {
            get => dic;
            set
            {
                dic = value;
                RaisePropertyChanged(() => DIC);
            }
        }

        /// <summary>
        /// MinimumLength 0 lets an empty string pass the length rule; the setter neither stores nor
        /// notifies when the value is unchanged.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "ICDPH")]
        [StringLength(18, MinimumLength = 0, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string ICDPH
        {
            get => icdph;
            set
            {
                if (icdph == value)
                {
                    return;
                }

                icdph = value;
                RaisePropertyChanged(() => ICDPH);
            }
        }

        /// <summary>
        /// CompanyName and Name both carry NameOrCompanyNameValidation; the company name may be up
        /// to 255 characters.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BPCompany")]
        [NameOrCompanyNameValidation]
        [StringLength(255, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string CompanyName
        {
            get => companyName;
            set
            {
                // An equal value returns before CompanyNameOrName is recomputed, so a repeated
                // assignment raises no notification at all.
                if (companyName == value)
                {
                    return;
                }

                companyName = value;
                // The field is assigned first because this line reads the CompanyName property. A
                // null, empty or whitespace company name falls back to Name: CompanyName "  " with
                // Name "North depot" gives "North depot".
                CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                // If the display name changed, its notification is raised before CompanyName's
                // own.
                RaisePropertyChanged(() => CompanyName);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPName")]
        [NameOrCompanyNameValidation]
        [StringLength(64, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                // This is recomputed from the stored fields. While CompanyName is non-blank, the
                // display name stays the company name, and changing Name only notifies Name.
                CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;
                
                RaisePropertyChanged(() => Name);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPOddeleni")]
        [StringLength(32, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Division
        {
            get => division;
            set
            {
                division = value;
                RaisePropertyChanged(() => Division);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPStreet")]
        [StringLength(64, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Street
        {
            get => street;
            set
            {
                street = value;
                RaisePropertyChanged(() => Street);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPZIP")]
        [ZipValidation]
        [StringLength(15, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string ZIP
        {
            get => zip;
            set
            {
                zip = value;
                RaisePropertyChanged(() => ZIP);
            }
        }

        /// <summary>
        /// City is required here, unlike in DocumentDeliveryAddress, and limited to 45 characters.
        /// </summary>
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Display(ResourceType = typeof(SharedStrings), Name = "BPCity")]
        [StringLength(45, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string City
        {
            get => city;
            set
            {
                if (city == value)
                {
                    return;
                }

                city = value;
                RaisePropertyChanged(() => City);
            }
        }

        /// <summary>
        /// Country is required and holds at most two characters.
        /// </summary>
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [Display(ResourceType = typeof(SharedStrings), Name = "BPCountry")]
        [StringLength(2, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Country
        {
            get => country;
            set
            {
                country = value;
                RaisePropertyChanged(() => Country);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPEmail")]
        [EmailValidation]
        [StringLength(98, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Email
        {
            get => email;
            set
            {
                email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPPhone")]
        [StringLength(40, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Phone
        {
            get => phone;
            set
            {
                phone = value;
                RaisePropertyChanged(() => Phone);
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "BPMobile")]
        [StringLength(24, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string MobilePhone
        {
            get => mobilePhone;
            set
            {
                mobilePhone = value;
                RaisePropertyChanged(() => MobilePhone);
            }
        }

        /// <summary>
        /// DeliveryAddress is required and checked as a whole by DocumentDeliveryAddressValidation;
        /// the nested object's own setters still notify on their own properties.
        /// </summary>
        [Required]
        [DocumentDeliveryAddressValidation]
        public DocumentDeliveryAddress DeliveryAddress { get; set; }

        /// <summary>
        /// This derived display name is kept in step by the CompanyName and Name setters. Its
        /// public setter can overwrite it, but the next change to either source property recomputes
        /// it.
        /// </summary>
        public string CompanyNameOrName
        {
            get => companyNameOrName;
            set
            {
                if (companyNameOrName == value)
                {
                    return;
                }

                companyNameOrName = value;
                RaisePropertyChanged(() => CompanyNameOrName);
            }
        }
    }
}
