/*
 * Models an issued invoice whose items are InvoiceItem lines, adding payment symbols, a tax date,
 * a reverse-charge flag, an optional template link and an EET status. Data-annotation attributes
 * supply display labels and validation messages from SharedStrings, while each setter stores the
 * value and raises a change notification only when the value differs. DocumentType always reports
 * IssuedInvoice and is excluded from serialization, so the kind of document follows from the class
 * itself. EetStatus carries [SQLite.Ignore] and therefore lives only on the in-memory object.
 */
using System;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using System.ComponentModel.DataAnnotations;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.Extensions.Documents;
using Velsara.Common.Extensions;
using Pohoda.Core.DataModels.Validation.Common;
using Pohoda.Core.Eet;
using DocumentTypeEnum = Velsara.Common.Constants.Enums.DocumentTypeEnum;

namespace Pohoda.Core.DataModels.Documents
{
    /// <summary>
    /// Issued invoice with payment symbols, tax date, reverse charge and an optional template.
    /// </summary>
    public class Invoice : DocumentWithLiquidations<InvoiceItem>, IEetDataSupportDocument, IDocumentSymbols, IDateTaxSupport, IDocumentWithReverseCharge
    {
        public Invoice()
        {
            // Both dates start as today's local midnight converted to UTC, so in zones east of UTC
            // the stored value falls on the previous calendar day.
            this.DateDue = DateTime.Today.ToUniversalTime();
            // Goes through the DateTax setter, so the stored value passes through
            // AdjustKindForDate and a notification fires, because the field starts null and the
            // assigned value is not null.
            DateTax = DateTime.Today.ToUniversalTime();
        }

        #region --- properties ---

        /// <summary>
        /// The variable symbol is required and at most 20 characters; the constant symbol allows
        /// only 4.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocVS")]
        [Required(ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation))]
        [StringLength(20, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation))]
        public string SymVar
        {
            get
            {
                return _symVar;
            }
            set
            {
                // String equality compares contents, so reassigning identical text raises nothing,
                // while moving between null and a text value always notifies.
                if (_symVar == value) return;
                this._symVar = value;
                this.RaisePropertyChanged(nameof(SymVar));
            }
        }
        private string _symVar;

        [Display(ResourceType = typeof(SharedStrings), Name = "DocKS")]
        [StringLength(4, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation))]
        public string SymConst
        {
            get
            {
                return _symConst;
            }

            set
            {
                // Lengths are checked only by validation, so a longer constant symbol can still be
                // assigned and stored before validation runs.
                if (_symConst == value) return;
                this._symConst = value;
                this.RaisePropertyChanged(nameof(SymConst));
            }
        }
        private string _symConst;

        /// <summary>
        /// Optional, unlike SymVar: with no Required attribute, a null specific symbol passes
        /// validation, and StringLength only limits non-null text to 20 characters.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = "DocSS")]
        [StringLength(20, ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation))]
        public string SymSpec
        {
            get
            {
                return _symSpec;
            }

            set
            {
                if (_symSpec == value) return;
                this._symSpec = value;
                this.RaisePropertyChanged(nameof(SymSpec));
            }
        }
        private string _symSpec;

        [Display(ResourceType = typeof(SharedStrings), Name = "DocDateTax")]
        public DateTime? DateTax
        {
            get
            {
                return _dateTax;
            }

            set
            {
                // The equality check compares the raw value before AdjustKindForDate, so a value
                // differing only in kind from the stored one is still stored and notified.
                if (_dateTax == value) return;
                // The field keeps whatever AdjustKindForDate returns for the input, so the value
                // read back may not be the exact instance that was assigned.
                this._dateTax = value.AdjustKindForDate();
                this.RaisePropertyChanged(nameof(DateTax));
            }
        }
        private DateTime? _dateTax;

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentReverseCharge))]
        public bool ReverseCharge
        {
            get => reverseCharge;
            set
            {
                // Plain flag with no dependent properties, so one notification is enough.
                if (reverseCharge == value) return;
                reverseCharge = value;
                RaisePropertyChanged(nameof(ReverseCharge));
            }
        }
        private bool reverseCharge;

        /// <summary>
        /// Null means the invoice uses no template.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentTemplate))]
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
        private Guid? documentTemplateGuid;

        /// <summary>
        /// Not stored: the EET columns were dropped (DropEetColumnsAndView_2023062800).
        /// </summary>
        [SQLite.Ignore]
        public DocumentEetStatusEnum EetStatus
        {
            get => eetStatus;
            set
            {
                // Because the status is never loaded from the database, an invoice read from
                // storage starts with the enum's zero value until code sets it.
                if (eetStatus == value) return;
                eetStatus = value;
                RaisePropertyChanged(nameof(EetStatus));
            }
        }
        private DocumentEetStatusEnum eetStatus;

        #endregion

        #region --- overrides ---

        /// <summary>
        /// Getter-only and constant, so every Invoice instance reports IssuedInvoice no matter how
        /// it was created or loaded.
        /// </summary>
        [IgnoreDataMember]
        [RangeEnum(typeof(DocumentTypeEnum))]
        public override DocumentTypeEnum DocumentType
        {
            get
            {
                return DocumentTypeEnum.IssuedInvoice;
            }
        }

        #endregion
    }
}
