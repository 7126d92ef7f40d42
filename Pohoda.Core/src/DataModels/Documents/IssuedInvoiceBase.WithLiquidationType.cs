/*
 * Generic entity for issued invoices mapped to the Invoice table. On top of a document with items
 * and liquidations, it adds the variable, constant and specific symbols, the taxable-supply date,
 * reverse charge and the invoice type. Each setter returns early on an unchanged value and
 * otherwise stores the value and raises PropertyChanged, so bindings see only real changes.
 * DocumentType is computed from InvoiceType, not stored, and is left out of data-contract
 * serialization. The constructor starts both the due date and the tax date at today in UTC.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.DataTypes;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using Pohoda.Core.Eet;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Represents a base for issued invoices.
    /// </summary>
    [Table(TableName)]
    public class IssuedInvoiceBase<TDocumentItem, TLiquidation> : DocumentWithLiquidations<TDocumentItem, TLiquidation>, IIssuedInvoice
        where TDocumentItem : IssuedInvoiceItemBase, new()
        where TLiquidation : IssuedInvoiceLiquidationBase, new()
    {
        /// <summary>
        /// The constant is the same for every closed generic type of this class, so all
        /// issued-invoice variants share one table.
        /// </summary>
        public const string TableName = "Invoice";

        #region Fields

        private string _symVar;
        private string _symConst;
        private string _symSpec;
        private DateTime? _dateTax;
        private bool reverseCharge;
        private InvoiceTypeEnum invoiceType;

        #endregion

        #region Properties

        /// <summary>
        /// Read-only and computed on each read: Trade maps to IssuedInvoice, Proforma to
        /// ProformaInvoice, Bill to AdvanceInvoice and Contract to ContractInvoice. Any InvoiceType
        /// value outside these four, such as an unnamed integer cast to the enum, throws
        /// ArgumentOutOfRangeException when the property is read.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType
        {
            get
            {
                switch (InvoiceType) {
                    case InvoiceTypeEnum.Trade:
                        return DocumentTypeEnum.IssuedInvoice;
                    case InvoiceTypeEnum.Proforma:
                        return DocumentTypeEnum.ProformaInvoice;
                    case InvoiceTypeEnum.Bill:
                        return DocumentTypeEnum.AdvanceInvoice;
                    case InvoiceTypeEnum.Contract:
                        return DocumentTypeEnum.ContractInvoice;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the variable symbol.
        /// </summary>
        /// <value>
        /// The variable symbol.
        /// </value>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocVS")]
        [Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        [StringLength(20, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymVar
        {
            get => _symVar;
            set
            {
                if (_symVar == value)
                {
                    return;
                }

                _symVar = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the constant symbol.
        /// </summary>
        /// <value>
        /// The constant symbol.
        /// </value>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocKS")]
        [StringLength(4, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymConst
        {
            get => _symConst;
            set
            {
                if (_symConst == value)
                {
                    return;
                }

                _symConst = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the specific symbol.
        /// </summary>
        /// <value>
        /// The specific symbol.
        /// </value>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocSS")]
        [StringLength(20, ErrorMessageResourceName = "FieldLengthValidation", ErrorMessageResourceType = typeof(SharedStrings))]
        public string SymSpec
        {
            get => _symSpec;
            set
            {
                if (_symSpec == value)
                {
                    return;
                }

                _symSpec = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the date of taxable supply.
        /// </summary>
        /// <value>
        /// The date of taxable supply.
        /// </value>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocDateTax")]
        public DateTime? DateTax
        {
            get => _dateTax;
            set
            {
                if (_dateTax == value)
                {
                    return;
                }

                // DateTime equality compares ticks and ignores Kind, so a value equal in ticks to
                // the stored one returns early even if its Kind differs. Otherwise the stored
                // value is the result of AdjustKindForDate, not the raw input.
                _dateTax = value.AdjustKindForDate();

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reverse charge].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [reverse charge]; otherwise, <c>false</c>.
        /// </value>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocumentReverseCharge")]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                if (reverseCharge == value)
                {
                    return;
                }

                reverseCharge = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Type of invoice
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "InvoiceType")]
        public InvoiceTypeEnum InvoiceType
        {
            get => invoiceType;
            set
            {
                if (invoiceType == value)
                {
                    return;
                }

                invoiceType = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Constructors

        public IssuedInvoiceBase()
        {
            // DateTime.Today is local midnight, so the UTC value can fall on the previous day; at
            // a local offset of +1h, today 00:00 local becomes 23:00 UTC yesterday.
            DateDue = DateTime.Today.ToUniversalTime();
            // The assignment goes through the property, so the setter's AdjustKindForDate step
            // also applies to the initial value.
            DateTax = DateTime.Today.ToUniversalTime();
        }

        #endregion
    }
}
