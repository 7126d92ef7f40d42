/*
 * Holds an advance or proforma invoice as a bindable document whose setters raise change
 * notifications. DocumentType is derived from AdvanceInvoiceType, and deletability is derived from
 * the deducted amount, the tax-document relation flag and the base rule. The setters of those
 * inputs also raise IsDeletable, so views re-read it whenever one of them changes. The relation
 * flags and the tax-document creation status are marked to be left out of both SQLite columns and
 * data-contract serialization, so they live only in memory.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.DataModels.Validation.BankAccount;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;
namespace Pohoda.Core.DataModels.Documents
{
    public class AdvanceInvoice : DocumentWithLiquidations<AdvanceInvoiceItem>,
        IDemandForPaymentSupport, IBankAccountSupport, ISellingPriceSupport, INumberSupport, IDateAccountingSupport
    {
        private Guid? documentTemplateGuid;
        private AdvanceInvoiceTypeEnum advanceInvoiceType;
        private bool _isAdvanceAccountedInPH;
        private decimal? _deductedAmount;
        private Guid? demandForPaymentGuid;
        private Guid? bankAccountGuid;
        private bool hasRelationToAdvanceInvoiceTaxDocument;
        private AdvanceInvoiceTaxDocumentCreationStatusEnum advanceInvoiceTaxDocumentCreationStatus;
        private string sellingPriceType;
        private string _number;
        private DateTime? _dateAccounting;
        [IgnoreDataMember]
        public override DocumentTypeEnum DocumentType
        {
            get
            {
                // Maps the invoice kind to a document type: IssuedAdvanceInvoice gives
                // AdvanceInvoice and IssuedProformaInvoice gives ProformaInvoice. Any other enum
                // value throws ArgumentException on read.
                switch (AdvanceInvoiceType)
                {
                    case AdvanceInvoiceTypeEnum.IssuedAdvanceInvoice:
                        return DocumentTypeEnum.AdvanceInvoice;
                    case AdvanceInvoiceTypeEnum.IssuedProformaInvoice:
                        return DocumentTypeEnum.ProformaInvoice;
                    default:
                        throw new ArgumentException($"{nameof(AdvanceInvoiceTypeEnum)} with value {AdvanceInvoiceType} is not supported.");
                }
            }
        }
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentTemplate")]
        public Guid? DocumentTemplateGuid
        {
            get => documentTemplateGuid;
            set
            {
                if (documentTemplateGuid == value) return;
                documentTemplateGuid = value;
                RaisePropertyChanged(nameof(DocumentTemplateGuid));
            }
        }
        [Display(ResourceType = typeof(SharedStrings), Name = "AdvanceInvoiceTypeEnum")]
        [RangeEnum(typeof(AdvanceInvoiceTypeEnum))]
        public AdvanceInvoiceTypeEnum AdvanceInvoiceType
        {
            get => advanceInvoiceType;
            set
            {
                if (advanceInvoiceType == value) return;
                advanceInvoiceType = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceType));
            }
        }
        public bool IsAdvanceAccountedInPH
        {
            get => _isAdvanceAccountedInPH;
            set
            {
                // There is no equality check, so every assignment raises a notification, even when
                // the value is unchanged.
                _isAdvanceAccountedInPH = value;
                RaisePropertyChanged(nameof(IsAdvanceAccountedInPH));
            }
        }
        public decimal? DeductedAmount
        {
            get => _deductedAmount;
            set
            {
                // The setter also raises IsDeletable, because IsDeletable goes through
                // HasRelationToInvoice, which is computed from this amount.
                _deductedAmount = value;
                RaisePropertyChanged(nameof(DeductedAmount));
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }
        /// <summary>
        /// All three conditions must hold. For example, DeductedAmount 50 makes
        /// HasRelationToInvoice true, so the document is not deletable whatever the base says.
        /// </summary>
        public override bool IsDeletable => !HasRelationToInvoice && !HasRelationToAdvanceInvoiceTaxDocument && base.IsDeletable;
        [AdvanceInvoiceTotalPriceValidation]
        public override decimal TotalPriceWithVAT
        {
            get => _totalPriceWithVAT;
            set
            {
                // Besides the total itself, the setter notifies GridPrice so that views bound to
                // it refresh after the total changes.
                if (_totalPriceWithVAT == value) return;
                _totalPriceWithVAT = value;
                RaisePropertyChanged(nameof(TotalPriceWithVAT));
                RaisePropertyChanged(nameof(GridPrice));
            }
        }        
        [Display(ResourceType = typeof(SharedStrings), Name = "DemandForPayment")]
        public Guid? DemandForPaymentGuid
        {
            get => demandForPaymentGuid;
            set
            {
                if (demandForPaymentGuid == value) return;
                demandForPaymentGuid = value;
                RaisePropertyChanged(nameof(DemandForPaymentGuid));
            }
        }
        [Display(ResourceType = typeof(SharedStrings), Name = "DocBankAccount")]
        [BankAccountValidation]
        public Guid? BankAccountGuid
        {
            get => bankAccountGuid;
            set
            {
                if (bankAccountGuid == value) return;
                bankAccountGuid = value;
                RaisePropertyChanged(nameof(BankAccountGuid));
            }
        }
        [IgnoreDataMember]
        [Ignore]
        public override bool HasRelationToInvoice => DeductedAmount.HasValue && DeductedAmount.Value != decimal.Zero;
        [IgnoreDataMember]
        [Ignore]
        public virtual bool HasRelationToAdvanceInvoiceTaxDocument
        {
            get => hasRelationToAdvanceInvoiceTaxDocument;
            set
            {
                if (hasRelationToAdvanceInvoiceTaxDocument == value) return;
                hasRelationToAdvanceInvoiceTaxDocument = value;
                RaisePropertyChanged(nameof(HasRelationToAdvanceInvoiceTaxDocument));
                // The setter notifies IsDeletable too, because this flag is one of its conditions.
                RaisePropertyChanged(nameof(IsDeletable));
            }
        }
        [Ignore]
        [IgnoreDataMember]
        public AdvanceInvoiceTaxDocumentCreationStatusEnum AdvanceInvoiceTaxDocumentCreationStatus
        {
            get => advanceInvoiceTaxDocumentCreationStatus;
            set
            {
                if (advanceInvoiceTaxDocumentCreationStatus == value) return;
                advanceInvoiceTaxDocumentCreationStatus = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceTaxDocumentCreationStatus));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = "DocSellingPrice")]
        [StringLength(10, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                // Strings compare by value here. The StringLength attribute caps the value at 10
                // characters, but only when validation runs; the setter itself does not enforce
                // it.
                if (sellingPriceType == value)
                {
                    return;
                }

                sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        public string Number
        {
            get => _number;
            set
            {
                // Like IsAdvanceAccountedInPH, this setter has no equality check and notifies on
                // every set.
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        public DateTime? DateAccounting
        {
            get => _dateAccounting;
            set
            {
                // The stored value is whatever AdjustKindForDate returns, so the getter may not
                // hand back exactly what was assigned.
                _dateAccounting = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DateAccounting));
            }
        }
    }
}
