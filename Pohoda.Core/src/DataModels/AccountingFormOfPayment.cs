/*
 * Links a payment type to a bank account and an optional centre as a syncable entity. Each of its
 * three Guid properties skips unchanged assignments and otherwise raises a change notification.
 */
namespace Pohoda.Core.DataModels
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Pohoda.Core.DataModels.Validation.BankAccount;

    public class AccountingFormOfPayment : PhSyncableEntityBase
    {
        private Guid? centreGuid;
        private Guid bankAccountGuid;
        private Guid paymentTypeGuid;

        /// <summary>
        /// Null means no centre is linked; assigning null over null counts as unchanged and raises
        /// nothing.
        /// </summary>
        public Guid? CentreGuid
        {
            get => centreGuid;
            set
            {
                if (centreGuid == value)
                {
                    return;
                }

                centreGuid = value;
                RaisePropertyChanged(nameof(CentreGuid));
            }
        }

        /// <summary>
        /// Non-nullable, so an unassigned account reads as Guid.Empty rather than null.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocBankAccount))]
        [BankAccountValidation]
        public Guid BankAccountGuid
        {
            get => bankAccountGuid;
            set
            {
                if (bankAccountGuid == value)
                {
                    return;
                }

                bankAccountGuid = value;
                RaisePropertyChanged(nameof(BankAccountGuid));
            }
        }

        /// <summary>
        /// RequiredAttribute fails only on null, so on this non-nullable Guid an empty Guid still
        /// passes the required check.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocPaymentType))]
        [Required(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation))]
        public Guid PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                if (paymentTypeGuid == value)
                {
                    return;
                }

                paymentTypeGuid = value;
                RaisePropertyChanged(nameof(PaymentTypeGuid));
            }
        }
    }
}
