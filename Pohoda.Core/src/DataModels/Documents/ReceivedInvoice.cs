/*
 * Holds a received invoice's supplier bank details, message for recipient, supplier document
 * number and four advance-invoice deduction prices (tax and non-tax, each in domestic and foreign
 * currency). Each setter stores the value and raises a change notification only when the value
 * differs. The deduction setters also notify the derived members that read them: two sums and a
 * foreign-currency flag, which are computed on every read and marked Ignore and IgnoreDataMember,
 * so they are neither stored in SQLite nor serialized. All six relation overrides return a
 * constant false, so this document reports no link to invoices, advance invoices, issue slips,
 * sale vouchers, received orders or issued offers.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Interfaces;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Class represents XML element: "Received invoice".
    /// </summary>
    public class ReceivedInvoice : InvoiceBase<ReceivedInvoiceItem>, IBankConnectionWithSupplier, IMessageForRecipientSupport, IDocumentWithReverseCharge, IAdvanceInvoiceDeductionPriceSupport
    {
        #region Class variables.

        /// <summary>
        /// Document supplier account number.
        /// </summary>
        private string supplierAccountNumber;

        /// <summary>
        /// Document supplier bank code.
        /// </summary>
        private string supplierBankCode;

        /// <summary>
        /// Document message for recipient.
        /// </summary>
        private string messageForRecipient;

        /// <summary>
        /// Document supplier document number.
        /// </summary>
        private string supplierDocumentNumber;

        /// <summary>
        /// Document tax advance invoice deduction in foreign currency.
        /// </summary>
        private decimal taxAdvanceInvoiceDeductionPriceInForeignCurrency;

        /// <summary>
        /// Document tax advance invoice deduction price.
        /// </summary>
        private decimal taxAdvanceInvoiceDeductionPrice;

        /// <summary>
        /// Document non tax advance invoice deduction price.
        /// </summary>
        private decimal nonTaxAdvanceInvoiceDeductionPrice;

        /// <summary>
        /// Document non tax advance invoice deduction price in foreign currency.
        /// </summary>
        private decimal nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;

        #endregion

        #region Notifying properties.

        /// <inheritdoc />
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType => DocumentTypeEnum.ReceivedInvoice;

        /// <inheritdoc />
        [StringLength(34, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SupplierAccountNumber
        {
            // The length limits on these supplier bank fields (34 for the account number, 11 for
            // the bank code) are enforced by validation only; the setters accept longer values.
            get => supplierAccountNumber;
            set
            {
                // String inequality here is an ordinal value comparison, so replacing null with an
                // empty string counts as a change and raises a notification, while assigning an
                // equal string held in a different instance does not.
                if (supplierAccountNumber != value)
                {
                    supplierAccountNumber = value;
                    // Using nameof keeps the notified name tied to the property, so a rename
                    // cannot leave bindings listening for a stale name.
                    RaisePropertyChanged(nameof(this.SupplierAccountNumber));
                }
            }
        }

        /// <inheritdoc />
        [StringLength(11, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SupplierBankCode
        {
            get => supplierBankCode;
            set
            {
                // Same pattern as the account number: a bank code longer than 11 characters is
                // stored here and only flagged when validation runs.
                if (supplierBankCode != value)
                {
                    supplierBankCode = value;
                    RaisePropertyChanged(nameof(this.SupplierBankCode));
                }
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Message))]
        [StringLength(35, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string MessageForRecipient
        {
            get => messageForRecipient;
            set
            {
                // The 35-character limit on the message comes only from the StringLength
                // attribute; this setter stores any length.
                if (messageForRecipient != value)
                {
                    messageForRecipient = value;
                    RaisePropertyChanged(nameof(this.MessageForRecipient));
                }
            }
        }

        /// <inheritdoc />
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SupplierDocumentNumber
        {
            get => supplierDocumentNumber;
            set
            {
                // The supplier's own document number is limited to 32 characters by validation,
                // not by this setter.
                if (supplierDocumentNumber != value)
                {
                    supplierDocumentNumber = value;
                    RaisePropertyChanged(nameof(this.SupplierDocumentNumber));
                }
            }
        }

        /// <inheritdoc />
        public override bool HasRelationToInvoice => false;

        /// <inheritdoc />
        public override bool HasRelationToAdvanceInvoice => false;

        /// <inheritdoc />
        public override bool HasRelationToIssueSlip => false;

        /// <inheritdoc />
        public override bool HasRelationToSaleVoucher => false;

        /// <inheritdoc />
        public override bool HasRelationToReceivedOrder => false;

        /// <inheritdoc />
        public override bool HasRelationToIssuedOffer => false;

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.TaxAdvanceInvoiceDeductionPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency
        {
            get => taxAdvanceInvoiceDeductionPriceInForeignCurrency;
            set
            {
                // Decimal inequality compares numeric value and ignores scale, so assigning 5.00
                // when 5.0 is stored is not a change: the old scale stays and nothing is notified.
                if (taxAdvanceInvoiceDeductionPriceInForeignCurrency != value)
                {
                    taxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
                    // The flag and the foreign-currency total are both computed from this value,
                    // so views bound to them must be notified as well.
                    RaisePropertyChanged(nameof(this.TaxAdvanceInvoiceDeductionPriceInForeignCurrency));
                    // The flag tests each foreign deduction separately: with both at 0 it is
                    // false, and setting this value to 50 makes it true, so bound views must
                    // re-read it.
                    RaisePropertyChanged(nameof(HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency));
                    // Example: a tax deduction of 40 and a non-tax deduction of 10 in foreign
                    // currency give a foreign total of 50, which changes whenever either part
                    // changes.
                    RaisePropertyChanged(nameof(AdvanceInvoiceDeductionInForeignCurrency));
                }
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.TaxAdvanceInvoiceDeductionPrice))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TaxAdvanceInvoiceDeductionPrice
        {
            get => taxAdvanceInvoiceDeductionPrice;
            set
            {
                // Only a real change in value passes this check, so re-entering the same domestic
                // price raises no notifications at all.
                if (taxAdvanceInvoiceDeductionPrice != value)
                {
                    taxAdvanceInvoiceDeductionPrice = value;
                    // Only the domestic-currency total depends on this price; the foreign-currency
                    // flag and total are unaffected, so they are not notified here.
                    RaisePropertyChanged(nameof(this.TaxAdvanceInvoiceDeductionPrice));
                    // Example: a tax deduction of 100 plus a non-tax deduction of 21 gives an
                    // AdvanceInvoiceDeduction of 121; it has no backing field, so notifying it is
                    // the only way views learn it moved.
                    RaisePropertyChanged(nameof(this.AdvanceInvoiceDeduction));
                }
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.NonTaxAdvanceInvoiceDeductionPrice))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal NonTaxAdvanceInvoiceDeductionPrice
        {
            get => nonTaxAdvanceInvoiceDeductionPrice;
            set
            {
                // The non-tax domestic price follows the same rule as the tax domestic price: only
                // an actual change notifies anything.
                if (nonTaxAdvanceInvoiceDeductionPrice != value)
                {
                    nonTaxAdvanceInvoiceDeductionPrice = value;
                    RaisePropertyChanged(nameof(this.NonTaxAdvanceInvoiceDeductionPrice));
                    // The domestic sum reads this field, so its notification follows the
                    // assignment above and listeners that re-read it get the new total.
                    RaisePropertyChanged(nameof(this.AdvanceInvoiceDeduction));
                }
            }
        }

        /// <inheritdoc />
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency
        {
            get => nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
            set
            {
                if (nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency != value)
                {
                    nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
                    RaisePropertyChanged(nameof(this.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency));
                    // Same dependents as the tax deduction in foreign currency: each of the two
                    // foreign-currency deductions can switch the flag and changes the summed
                    // total.
                    RaisePropertyChanged(nameof(HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency));
                    // The flag and the sum can disagree: a tax deduction of 30 and a non-tax
                    // deduction of -30 sum to 0, yet the flag stays true because neither value is
                    // zero on its own.
                    RaisePropertyChanged(nameof(AdvanceInvoiceDeductionInForeignCurrency));
                }
            }
        }

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public bool HasNonTaxOrTaxAdvanceInvoiceDeductionPriceInForeignCurrency => this.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero || this.TaxAdvanceInvoiceDeductionPriceInForeignCurrency != decimal.Zero;

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public decimal AdvanceInvoiceDeductionInForeignCurrency => this.TaxAdvanceInvoiceDeductionPriceInForeignCurrency + this.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;

        /// <inheritdoc />
        [IgnoreDataMember, Ignore]
        public decimal AdvanceInvoiceDeduction => this.TaxAdvanceInvoiceDeductionPrice + this.NonTaxAdvanceInvoiceDeductionPrice;

        #endregion
    }
}
