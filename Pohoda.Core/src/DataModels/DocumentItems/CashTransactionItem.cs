/*
 * Cash-transaction line item that holds optional links to an issued invoice, an advance invoice
 * and a received invoice, plus a separate liquidation link for each. The Has* overrides and
 * IsLiquidationItem are computed from those link GUIDs and are excluded from both serialization
 * and the SQLite mapping, so they are never stored. Foreign-currency prices are kept here, while
 * the total and grid values are computed by the shared foreign-currency extension methods. Those
 * extension methods also see every property change through the RaisePropertyChanged override.
 * Registration-number fields and a VAT-edited flag complete the item.
 */
using Pohoda.Core.DataModels.Extensions.Documents;
using Velsara.Common.Constants.Enums;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace Pohoda.Core.DataModels.DocumentItems
{
    public class CashTransactionItem : DocumentItem, IForeignCurrencyDocumentItem, IRegistrationNumberSupport, IRegistrationNumberTypeSupport
    {

        /// <summary>
        /// Link to the issued invoice; its setter raises the notification on every assignment, even
        /// when the value is unchanged, unlike the guarded setters further down.
        /// </summary>
        private Guid? _invoiceGuid;
        public Guid? InvoiceGuid
        {
            get => _invoiceGuid;
            set
            {
                _invoiceGuid = value;
                RaisePropertyChanged(nameof(InvoiceGuid));
            }
        }

        private Guid? _advanceInvoiceGuid;
        public Guid? AdvanceInvoiceGuid
        {
            get => _advanceInvoiceGuid;
            set
            {
                _advanceInvoiceGuid = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceGuid));
            }
        }

        /// <summary>
        /// Stored through SetProperty instead of an explicit notification, like the
        /// received-invoice liquidation link below.
        /// </summary>
        private Guid? receivedInvoiceGuid;
        public Guid? ReceivedInvoiceGuid
        {
            get => receivedInvoiceGuid;
            set => SetProperty(ref receivedInvoiceGuid, value);
        }

        /// <summary>
        /// Plain auto-property, so assigning it raises no change notification.
        /// </summary>
        public int Transferred { get; set; }
        /// <summary>
        /// The liquidation links are separate from the invoice links above and affect neither
        /// IsLiquidationItem nor the Has* flags.
        /// </summary>
        private Guid? _invoiceLiquidationGuid;
        public Guid? InvoiceLiquidationGuid
        {
            get => _invoiceLiquidationGuid;
            set
            {
                _invoiceLiquidationGuid = value;
                RaisePropertyChanged(nameof(InvoiceLiquidationGuid));
            }
        }

        private Guid? _advanceInvoiceLiquidationGuid;
        public Guid? AdvanceInvoiceLiquidationGuid
        {
            get => _advanceInvoiceLiquidationGuid;
            set
            {
                _advanceInvoiceLiquidationGuid = value;
                RaisePropertyChanged(nameof(AdvanceInvoiceLiquidationGuid));
            }
        }

        private Guid? receivedInvoiceLiquidationGuid;
        public Guid? ReceivedInvoiceLiquidationGuid
        {
            get => receivedInvoiceLiquidationGuid;
            set => SetProperty(ref receivedInvoiceLiquidationGuid, value);
        }


        /// <summary>
        /// Computed only from AdvanceInvoiceGuid and excluded from serialization and the table, so
        /// it is never stored or read back.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember, SQLite.Ignore]
        public override bool HasAdvanceInvoice
        {
            get { return AdvanceInvoiceGuid.HasValue; }
        }

        [System.Runtime.Serialization.IgnoreDataMember, SQLite.Ignore]
        public override bool HasInvoice
        {
            get { return InvoiceGuid.HasValue; }
        }

        [System.Runtime.Serialization.IgnoreDataMember, SQLite.Ignore]
        public override bool HasReceivedInvoice
        {
            get { return ReceivedInvoiceGuid.HasValue; }
        }

        /// <summary>
        /// True when any of the three invoice links is set; the liquidation GUIDs are not
        /// consulted. Example: with only InvoiceLiquidationGuid set the result is false, and with
        /// only ReceivedInvoiceGuid set it is true. Setting a link raises no notification for this
        /// property.
        /// </summary>
        [System.Runtime.Serialization.IgnoreDataMember, SQLite.Ignore]
        public bool IsLiquidationItem
        {
            get { return InvoiceGuid.HasValue || AdvanceInvoiceGuid.HasValue || ReceivedInvoiceGuid.HasValue; }
        }


        #region ForeignCurrency related

        /// <summary>
        /// Foreign-currency amounts are stored through SetProperty; Range limits validation to the
        /// given decimal bounds and reports a failure with the shared FieldRangeValidation message.
        /// </summary>
        private decimal unitPriceInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemUnitPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal UnitPriceInForeignCurrency
        {
            get => unitPriceInForeignCurrency;
            set => SetProperty(ref unitPriceInForeignCurrency, value);
        }

        private decimal priceInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceInForeignCurrency
        {
            get => priceInForeignCurrency;
            set => SetProperty(ref priceInForeignCurrency, value);
        }

        private decimal priceVatInForeignCurrency;
        [System.ComponentModel.DataAnnotations.Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentItemPriceVatInForeignCurrency))]
        [System.ComponentModel.DataAnnotations.Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal PriceVatInForeignCurrency
        {
            get => priceVatInForeignCurrency;
            set => SetProperty(ref priceVatInForeignCurrency, value);
        }

        /// <summary>
        /// Computed by the foreign-currency extension from this item's fields and ignored by SQLite
        /// and serialization.
        /// </summary>
        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public decimal TotalPriceInForeignCurrency => this.GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency();

        /// <summary>
        /// Grid values come from the foreign-currency extension methods instead of the inherited
        /// DocumentItem calculation.
        /// </summary>
        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public override decimal GridTotalPrice => this.GetForeignCurrencyDocumentItemGridTotalPrice();

        [SQLite.Ignore, System.Runtime.Serialization.IgnoreDataMember]
        public override decimal? GridUnitPrice => this.GetForeignCurrencyDocumentItemGridUnitPrice();

        public override decimal GridPrice => this.GetForeignCurrencyDocumentItemGridPrice();

        public override decimal GridPriceVat => this.GetForeignCurrencyDocumentItemGridPriceVat();

        /// <summary>
        /// Awaits the base notification first and then passes the same args to the foreign-currency
        /// extension, so every property change raised on this item also reaches that handler.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            await base.RaisePropertyChanged(args);
            await this.RaiseForeignCurrencyDocumentItemPropertyChanged(args);
        }

        #endregion

        /// <summary>
        /// Registration-number fields for IRegistrationNumberSupport; each setter notifies only on
        /// an actual change, so assigning the same value again is silent.
        /// </summary>
        private Pohoda.Core.DataModels.Enums.RegistrationNumberType itemTemplateRegistrationNumberType;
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
        /// String inequality treats null and an empty string as different, so switching between
        /// them raises a notification.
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
        /// Backing storage for IsVatModifiedByUser, declared as a private auto-property instead of
        /// a field.
        /// </summary>
        private bool isVatModifiedByUser { get; set; }

        /// <summary>
        /// Notifies only when the flag actually changes; ExpenseCashTransactionItem exposes it
        /// through IVatModifiedByUserSupport.
        /// </summary>
        public bool IsVatModifiedByUser
        {
            get { return isVatModifiedByUser; }
            set
            {
                if (isVatModifiedByUser != value)
                {
                    isVatModifiedByUser = value;
                    RaisePropertyChanged(nameof(IsVatModifiedByUser));
                }
            }
        }
    }
}
