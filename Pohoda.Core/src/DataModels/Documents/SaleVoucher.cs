/*
 * Models a sale voucher: header text, transaction type, payments, voucher type, an eKasa record
 * with its Guid, refund type, selling price type, number and accounting date. DocumentType is not
 * stored but derived from SaleVoucherType, so the SaleVoucherType setter also notifies
 * DocumentType and RefundDocumentType. The payment list and the eKasa object are kept out of
 * SQLite storage, and only EkasaGuid is a stored column for the eKasa link. Deletion depends on
 * the payments, the eKasa print state and the base rule.
 */
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents.SaleVouchers;
using Pohoda.Core.DataModels.Interfaces;
using Pohoda.Core.DataModels.Validation;
using Pohoda.Core.Extensions;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// The class-level validation checks the document date rules that apply to refunding vouchers.
    /// </summary>
    [RefundingDocumentDateValidation]
    public class SaleVoucher : AccountableDocument<SaleVoucherItem>, ITransactionTypeSupport, IRefundingSaleVoucher, ISellingPriceSupport, INumberSupport, IDateAccountingSupport
    {
        /// <summary>
        /// The document type is mapped from SaleVoucherType on every read, so it follows any change
        /// of the voucher type.
        /// </summary>
        [IgnoreDataMember]
        public override DocumentTypeEnum DocumentType => SaleVoucherType.GetInvoiceTypeBySaleVoucherType();

        public SaleVoucher()
        {
            // A new voucher starts as a receipt, and callers can change the type afterwards.
            TransactionType = TransactionTypeEnum.Receipt;
        }

        /// <summary>
        /// Empty text satisfies Required here, but null does not.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocHeaderText))]
        [StringWithNewlineLengthValidation(240, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public override string Text
        {
            get => text;
            set
            {
                if (text == value) { return; }
                text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Base/Entity propery: Transakce při FirmaPC (příjem/výdej)
        /// </summary>
        [RangeEnum(typeof(TransactionTypeEnum))]
        public TransactionTypeEnum TransactionType { get; set; }

        public override bool IsCloneable => true;

        /// <summary>
        /// Any returns false on an empty list, so a voucher with no payments, or with only
        /// CancelPayment payments, is not deletable. Deletion is also blocked once the eKasa record
        /// reports it is printed.
        /// </summary>
        public override bool IsDeletable => SaleVoucherPayments.Any(x => x.PaymentTerminalStatus != PaymentTerminalStatusEnum.CancelPayment) && !Ekasa.IsPrinted() && base.IsDeletable;

        [SQLite.Ignore]
        public List<SaleVoucherPayment> SaleVoucherPayments
        {
            // The list is created on first read, so the getter never returns null even after a
            // null assignment; the next read replaces null with a new empty list.
            get => saleVoucherPayments ?? (saleVoucherPayments = new List<SaleVoucherPayment>());
            set
            {
                // For lists, Equals compares references, so assigning a different list with the
                // same contents still replaces the list and notifies.
                if (Equals(saleVoucherPayments, value)) { return; }
                saleVoucherPayments = value;
                RaisePropertyChanged(nameof(SaleVoucherPayments));
            }
        }

        private List<SaleVoucherPayment> saleVoucherPayments;

        private SaleVoucherType saleVoucherType;

        [RangeEnum(typeof(SaleVoucherType))]
        public SaleVoucherType SaleVoucherType
        {
            get => saleVoucherType;
            set
            {
                if (saleVoucherType == value) { return; }
                saleVoucherType = value;
                RaisePropertyChanged(nameof(SaleVoucherType));
                // DocumentType and RefundDocumentType are refreshed here because the derived
                // document type depends on the voucher type.
                RaisePropertyChanged(nameof(DocumentType));
                RaisePropertyChanged(nameof(RefundDocumentType));
            }
        }

        private Guid? ekasaGuid;

        public Guid? EkasaGuid
        {
            get => ekasaGuid;
            set
            {
                if (ekasaGuid == value) { return; }
                ekasaGuid = value;
                RaisePropertyChanged(nameof(EkasaGuid));
            }
        }

        private SaleVoucherEkasa ekasa;

        [SQLite.Ignore]
        public SaleVoucherEkasa Ekasa
        {
            get => ekasa;
            set
            {
                // The eKasa object is compared by reference, and it is kept separately from the
                // stored EkasaGuid.
                if (ekasa == value) { return; }
                ekasa = value;
                RaisePropertyChanged(nameof(Ekasa));
            }
        }

        private RefundDocumentTypeEnum refundDocumentType;

        [RangeEnum(typeof(RefundDocumentTypeEnum))]
        public RefundDocumentTypeEnum RefundDocumentType
        {
            get => refundDocumentType;
            set
            {
                if (refundDocumentType == value) { return; }
                refundDocumentType = value;
                RaisePropertyChanged(nameof(RefundDocumentType));
            }
        }

        private string sellingPriceType;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocSellingPrice))]
        [StringLength(10, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string SellingPriceType
        {
            get => sellingPriceType;
            set
            {
                if (sellingPriceType == value) { return; }
                sellingPriceType = value;
                RaisePropertyChanged(nameof(SellingPriceType));
            }
        }

        /// <summary>
        /// Base/Entity propery: Cislo dokumentu
        /// </summary>
        private string _number;
        public string Number
        {
            get { return _number; }
            // This setter has no equality guard, so every assignment notifies.
            set
            {
                _number = value;
                RaisePropertyChanged(nameof(Number));
            }
        }

        /// <summary>
        /// Base/Entity propery: Datum uctovani
        /// </summary>
        private DateTime? _dateAccounting;
        public DateTime? DateAccounting
        {
            get { return _dateAccounting; }
            set
            {
                // The accounting date is normalized before storing and notifies on every
                // assignment, even an unchanged one.
                _dateAccounting = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DateAccounting));
            }
        }
    }
}
