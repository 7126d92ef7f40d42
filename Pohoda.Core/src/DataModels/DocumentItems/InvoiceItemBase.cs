/*
 * Invoice item base that adds registration-number and expiration-date fields to the
 * foreign-currency item. Each field raises a change notification only when the new value differs
 * from the stored one.
 */
using Velsara.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.DocumentItems
{

    public class InvoiceItemBase : DocumentWithLiquidationItemBase, IRegistrationNumberWithExpirationSupport
    {
        private Pohoda.Core.DataModels.Enums.RegistrationNumberType itemTemplateRegistrationNumberType;
        /// <summary>
        /// RangeEnum validates the value against the RegistrationNumberType enum, which the
        /// cash-transaction counterpart of this property does not do.
        /// </summary>
        [RangeEnum(typeof(Pohoda.Core.DataModels.Enums.RegistrationNumberType))]
        public Pohoda.Core.DataModels.Enums.RegistrationNumberType ItemTemplateRegistrationNumberType
        {
            get { return itemTemplateRegistrationNumberType; }
            set
            {
                if (itemTemplateRegistrationNumberType != value)
                {
                    itemTemplateRegistrationNumberType = value;
                    RaisePropertyChanged(nameof(ItemTemplateRegistrationNumberType));
                }
            }
        }

        /// <summary>
        /// Reassigning the same GUID, or null over null, raises nothing.
        /// </summary>
        private Guid? registrationNumberGuid;
        public Guid? RegistrationNumberGuid
        {
            get { return registrationNumberGuid; }
            set
            {
                if (registrationNumberGuid != value)
                {
                    registrationNumberGuid = value;
                    RaisePropertyChanged(nameof(RegistrationNumberGuid));
                }
            }
        }


        /// <summary>
        /// String inequality treats null and an empty string as distinct, so moving between them
        /// notifies.
        /// </summary>
        private string registrationNumberName;
        public string RegistrationNumberName
        {
            get { return registrationNumberName; }
            set
            {
                if (registrationNumberName != value)
                {
                    registrationNumberName = value;
                    RaisePropertyChanged(nameof(RegistrationNumberName));
                }
            }
        }


        /// <summary>
        /// Nullable comparison: null over a date, or a date over null, counts as a change and
        /// notifies, while the same date assigned twice does not.
        /// </summary>
        private DateTime? expirationDate;
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set
            {
                if (expirationDate != value)
                {
                    expirationDate = value;
                    RaisePropertyChanged(nameof(ExpirationDate));
                }
            }
        }
    }
}
