/*
 * Links a document template to one business partner, with an optional delivery address and the
 * e-mail and variable symbol used for that partner. DocumentTemplateGuid points back to the owning
 * template and is indexed so that template's partner rows can be found by it, and the template's
 * BusinessPartners list holds such rows in memory. Each setter skips unchanged values and
 * otherwise stores the value and raises a change notification.
 */
using Pohoda.Core.DataModels.Validation;
using SQLite;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pohoda.Core.DataModels
{
    public class DocumentTemplateBusinessPartner : DataMemberWithGuid
    {
        private Guid documentTemplateGuid;
        /// <summary>
        /// Reference na doklad partnera
        /// </summary>
        [Indexed]
        public Guid DocumentTemplateGuid
        {
            get { return documentTemplateGuid; }
            set
            {
                if (documentTemplateGuid == value) return;
                documentTemplateGuid = value;
                RaisePropertyChanged(() => DocumentTemplateGuid);
            }
        }

        /// <summary>
        /// Non-nullable, so an unassigned row holds Guid.Empty; no attribute here validates it.
        /// </summary>
        private Guid businessPartnerGuid;
        /// <summary>
        /// Vazba na firmu.
        /// </summary>
        public Guid BusinessPartnerGuid
        {
            get { return businessPartnerGuid; }
            set
            {
                if (businessPartnerGuid == value) return;
                businessPartnerGuid = value;
                RaisePropertyChanged(() => BusinessPartnerGuid);
            }
        }

        /// <summary>
        /// Nullable and without validation, so a row may have no delivery address.
        /// </summary>
        private Guid? businessPartnerDeliveryAddressGuid;
        /// <summary>
        /// BusinessPartnerAddressGuid
        /// </summary>
        public Guid? BusinessPartnerDeliveryAddressGuid
        {
            get { return businessPartnerDeliveryAddressGuid; }
            set
            {
                if (businessPartnerDeliveryAddressGuid == value) return;
                businessPartnerDeliveryAddressGuid = value;
                RaisePropertyChanged(() => BusinessPartnerDeliveryAddressGuid);
            }
        }

        /// <summary>
        /// Checked by the custom e-mail validation and capped at 98 characters.
        /// </summary>
        private string email;
        /// <summary>
        /// E-mail firmy.
        /// </summary>
        [EmailValidation()]
        [Display(ResourceType = typeof(SharedStrings), Name = "BPEmail")]
        [StringLength(98, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string Email
        {
            get { return email; }
            set
            {
                if (email == value) return;
                email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        /// <summary>
        /// Up to 20 characters; null passes, since StringLength does not reject null.
        /// </summary>
        private string variableSymbol;
        /// <summary>
        /// variabilní symbol
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocVS")]
        [StringLength(20, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string VariableSymbol
        {
            get { return variableSymbol; }
            set
            {
                if (variableSymbol == value) return;
                variableSymbol = value;
                RaisePropertyChanged(() => VariableSymbol);
            }
        }
    }
}
