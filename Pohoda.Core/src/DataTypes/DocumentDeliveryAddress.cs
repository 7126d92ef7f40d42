/*
 * Bindable delivery address for a document, with name, postal and contact fields and
 * data-annotation length rules. Setters store the value and call RaisePropertyChanged. Only
 * CompanyName, Name and CompanyNameOrName skip equal values; the rest notify on every assignment.
 * CompanyName and Name rebuild CompanyNameOrName, which prefers a non-blank company name and
 * otherwise uses the personal name. Country is the only required field, so a delivery address may
 * leave out the city that DocumentAddress requires.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Pohoda.Core.DataTypes
{
    public class DocumentDeliveryAddress : RecordBase, IAddressName
    {
        /// <summary>
        /// Backing fields; companyNameOrName is written by its own setter, which the CompanyName
        /// and Name setters call.
        /// </summary>
        private string companyName;
        private string name;
        private string division;
        private string street;
        private string zip;
        private string city;
        private string phone;
        private string email;
        private string country;
        private string companyNameOrName;

        [Display(ResourceType = typeof(SharedStrings), Name = "BPCompany")]
        [NameOrCompanyNameValidation]
        [StringLength(255, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string CompanyName
        {
            get => companyName;
            set
            {
                if (companyName == value)
                {
                    return;
                }

                companyName = value;
                // This runs after the field is stored because it reads the CompanyName property. A
                // blank or whitespace company name falls back to Name: CompanyName null with Name
                // "Back office" gives "Back office".
                CompanyNameOrName = string.IsNullOrWhiteSpace(CompanyName) ? Name : CompanyName;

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
                // While CompanyName is non-blank, the display name does not change here, and its
                // setter returns early without notifying.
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
        /// City has no Required rule here, unlike DocumentAddress.City; only the 45-character limit
        /// applies.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "BPCity")]
        [StringLength(45, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string City
        {
            get => city;
            set
            {
                city = value;
                RaisePropertyChanged(() => City);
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

        /// <summary>
        /// Country is the only required field of the delivery address and is limited to two
        /// characters.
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

        /// <summary>
        /// IgnoreDataMember keeps this property out of data-contract serialization. It is rebuilt
        /// whenever CompanyName or Name is assigned through their setters, and a value set directly
        /// is replaced by the next such change.
        /// </summary>
        [IgnoreDataMember]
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
