/*
 * Persists an issued invoice as a row of the SQLite table Invoice. It adds to the generic
 * issued-invoice base a link to a corrected document, an optional template link and four
 * advance-deduction amounts, split by taxed or untaxed advance and by home or foreign currency.
 * Each property keeps a private backing field, and its setter returns early on an equal value, so
 * listeners are notified only when the stored value really changes. Display attributes take labels
 * from SharedStrings, and Range attributes give validators bounds for the decimal amounts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.DocumentItems;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// SQLite-net maps this class to the Invoice table rather than to a table named after the
    /// class; the debit note class in this namespace names the same table.
    /// </summary>
    [Table("Invoice")]
    public class IssuedInvoiceDbEntity : IssuedInvoiceBase<IssuedInvoiceItemBase>
    {
        private Guid correctedDocumentGuid;
        private Guid? documentTemplateGuid;
        private decimal taxAdvanceInvoiceDeductionPriceInForeignCurrency;
        private decimal taxAdvanceInvoiceDeductionPrice;
        private decimal nonTaxAdvanceInvoiceDeductionPrice;
        private decimal nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;

        /// <summary>
        /// Not nullable, so an invoice without a corrected document holds Guid.Empty here unless
        /// something sets it.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.CorrectedDocumentGuid))]
        public Guid CorrectedDocumentGuid
        {
            get => correctedDocumentGuid;
            set
            {
                if (correctedDocumentGuid == value)
                {
                    return;
                }

                correctedDocumentGuid = value;
                // Raised after the field is updated, so handlers that read the property see the
                // new value.
                RaisePropertyChanged(nameof(CorrectedDocumentGuid));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTemplate))]
        public Guid? DocumentTemplateGuid
        {
            get => documentTemplateGuid;
            set
            {
                // Lifted equality on Guid?: null compared with null is equal, so clearing an
                // already empty template raises nothing, while null against a value is unequal and
                // does notify.
                if (documentTemplateGuid == value)
                {
                    return;
                }

                documentTemplateGuid = value;
                RaisePropertyChanged(nameof(DocumentTemplateGuid));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.TaxAdvanceInvoiceDeductionPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TaxAdvanceInvoiceDeductionPriceInForeignCurrency
        {
            get => taxAdvanceInvoiceDeductionPriceInForeignCurrency;
            set
            {
                // Decimal equality compares numeric value, so setting 1.00m over a stored 1.0m
                // counts as equal, keeps the old scale and raises no notification.
                if (taxAdvanceInvoiceDeductionPriceInForeignCurrency == value)
                {
                    return;
                }

                taxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(TaxAdvanceInvoiceDeductionPriceInForeignCurrency));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.TaxAdvanceInvoiceDeductionPrice))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal TaxAdvanceInvoiceDeductionPrice
        {
            get => taxAdvanceInvoiceDeductionPrice;
            set
            {
                if (taxAdvanceInvoiceDeductionPrice == value)
                {
                    return;
                }

                taxAdvanceInvoiceDeductionPrice = value;
                RaisePropertyChanged(nameof(TaxAdvanceInvoiceDeductionPrice));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.NonTaxAdvanceInvoiceDeductionPrice))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal NonTaxAdvanceInvoiceDeductionPrice
        {
            get => nonTaxAdvanceInvoiceDeductionPrice;
            set
            {
                if (nonTaxAdvanceInvoiceDeductionPrice == value)
                {
                    return;
                }

                nonTaxAdvanceInvoiceDeductionPrice = value;
                RaisePropertyChanged(nameof(NonTaxAdvanceInvoiceDeductionPrice));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation),
            ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency
        {
            get => nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency;
            set
            {
                if (nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency == value)
                {
                    return;
                }

                nonTaxAdvanceInvoiceDeductionPriceInForeignCurrency = value;
                RaisePropertyChanged(nameof(NonTaxAdvanceInvoiceDeductionPriceInForeignCurrency));
            }
        }
    }
}
