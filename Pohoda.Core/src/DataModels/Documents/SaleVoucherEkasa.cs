/*
 * Holds one fiscal-printer record for a sale receipt as a change-notifying data object whose Guid
 * identity comes from its base class. Each property pairs a private field with a setter that
 * returns early when the incoming value equals the stored one; otherwise it stores the value and
 * raises a notification under the property's name, so listeners only hear real changes. The length
 * and enum-range attributes are checked only when validation runs, and setters accept any value.
 * SaleVoucher refers to this record through its EkasaGuid and Ekasa properties and consults it via
 * Ekasa.IsPrinted() in its IsDeletable.
 */
using Pohoda.Core.DataModels.Enums;
using Velsara.Common.Attributes;
using System;
using System.ComponentModel.DataAnnotations;
using Velsara.eKasa.DataModels.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// This is the fiscal-printer record of a sale receipt, covering status, identifiers, who
    /// printed it and when, the device, any error, and the card-payment outcome.
    /// </summary>
    public class SaleVoucherEkasa : DataMemberWithGuid
    {
        private EkasaStatusEnum status;

        /// <summary>
        /// RangeEnum rejects values outside the defined EkasaStatusEnum members during validation,
        /// but the setter will still store such a value until then.
        /// </summary>
        [RangeEnum(typeof(EkasaStatusEnum))]
        public EkasaStatusEnum Status
        {
            get => status;
            set
            {
                // The early return means assigning the current status again raises nothing, so
                // handlers cannot rely on every assignment notifying.
                if (status == value) { return; }
                status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        private string documentUuid;

        /// <summary>
        /// At most 34 characters, enforced on validation only. The setter stores any length.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentEkasaId))]
        [StringLength(34, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DocumentUuid
        {
            get => documentUuid;
            set
            {
                // String equality here compares characters with ordinal rules, so an equal copy
                // does not notify, while a value differing only in letter case does.
                if (documentUuid == value) { return; }
                documentUuid = value;
                RaisePropertyChanged(nameof(DocumentUuid));
            }
        }

        private string businessVerificationCode;

        /// <summary>
        /// Validation caps the verification code at 44 characters. A longer value is stored by the
        /// setter and only reported when the object is validated.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.BusinessmanVerificationCode))]
        [StringLength(44, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string BusinessVerificationCode
        {
            get => businessVerificationCode;
            set
            {
                if (businessVerificationCode == value) { return; }
                businessVerificationCode = value;
                RaisePropertyChanged(nameof(BusinessVerificationCode));
            }
        }

        /// <summary>
        /// The user is kept both as this Guid and as a separate full-name string. Neither setter
        /// updates the other, so callers must set both.
        /// </summary>
        private Guid? printedByUserGuid;

        public Guid? PrintedByUserGuid
        {
            get => printedByUserGuid;
            set
            {
                if (printedByUserGuid == value) { return; }
                printedByUserGuid = value;
                RaisePropertyChanged(nameof(PrintedByUserGuid));
            }
        }

        private string printedByUserFullName;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.UserWhoPrintedDocumentOnEkase))]
        [StringLength(100, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string PrintedByUserFullName
        {
            get => printedByUserFullName;
            set
            {
                if (printedByUserFullName == value) { return; }
                printedByUserFullName = value;
                RaisePropertyChanged(nameof(PrintedByUserFullName));
            }
        }

        /// <summary>
        /// Stored with an offset, unlike the document dates, so the moment of printing stays
        /// unambiguous across time zones.
        /// </summary>
        private Nullable<DateTimeOffset> printedDate;

        public Nullable<DateTimeOffset> PrintedDate
        {
            get => printedDate;
            set
            {
                // DateTimeOffset equality compares the UTC instant, not the offset. For example,
                // with 10:00+01:00 stored, assigning 09:00+00:00 is equal, so the setter returns
                // and the old offset is kept.
                if (printedDate == value) { return; }
                printedDate = value;
                RaisePropertyChanged(nameof(PrintedDate));
            }
        }

        private EkasaDeviceTypeEnum deviceType;

        /// <summary>
        /// Validation limits DeviceType to defined EkasaDeviceTypeEnum members.
        /// </summary>
        [RangeEnum(typeof(EkasaDeviceTypeEnum))]
        public EkasaDeviceTypeEnum DeviceType
        {
            get => deviceType;
            set
            {
                if (deviceType == value) { return; }
                deviceType = value;
                RaisePropertyChanged(nameof(DeviceType));
            }
        }

        private string deviceSerialNumber;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.PrinterSerialNumber))]
        [StringLength(100, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string DeviceSerialNumber
        {
            get => deviceSerialNumber;
            set
            {
                if (deviceSerialNumber == value) { return; }
                deviceSerialNumber = value;
                RaisePropertyChanged(nameof(DeviceSerialNumber));
            }
        }

        private EkasaPrintErrorTypeEnum errorCode;

        /// <summary>
        /// Printer error kind. It is stored as the enum and restricted to its defined values.
        /// </summary>
        [RangeEnum(typeof(EkasaPrintErrorTypeEnum))]
        public EkasaPrintErrorTypeEnum ErrorCode
        {
            get => errorCode;
            set
            {
                if (errorCode == value) { return; }
                errorCode = value;
                RaisePropertyChanged(nameof(ErrorCode));
            }
        }

        /// <summary>
        /// ErrorCode and ErrorMessage have independent setters. Changing or resetting one leaves
        /// the other untouched, so a stale message can remain next to a new code.
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Validation caps the message at 300 characters, and the setter stores longer text as
        /// given.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.EkasaPrinterErrorMessage))]
        [StringLength(300, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string ErrorMessage
        {
            get => errorMessage;
            set
            {
                if (errorMessage == value) { return; }
                errorMessage = value;
                RaisePropertyChanged(nameof(ErrorMessage));
            }
        }
        
        /// <summary>
        /// A new record starts with false here and Guid.Empty in CardPaymentTransactionId, which is
        /// the same state as a recorded failed or absent card payment.
        /// </summary>
        private bool isCardPaymentSuccessful;

        public bool IsCardPaymentSuccessful
        {
            get => isCardPaymentSuccessful;
            set
            {
                if (isCardPaymentSuccessful == value) { return; }
                isCardPaymentSuccessful = value;
                RaisePropertyChanged(nameof(IsCardPaymentSuccessful));
            }
        }

        private Guid cardPaymentTransactionId;

        /// <summary>
        /// A non-nullable Guid, so "no transaction" can only be represented as Guid.Empty.
        /// </summary>
        public Guid CardPaymentTransactionId
        {
            get => cardPaymentTransactionId;
            set
            {
                // The operands are in reverse order compared with the other setters, but equality
                // is symmetric, so the behaviour is the same.
                if (value == cardPaymentTransactionId) { return; }
                cardPaymentTransactionId = value;
                RaisePropertyChanged(nameof(CardPaymentTransactionId));
            }
        }
    }
}
