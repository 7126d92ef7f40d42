/*
 * Models one payment of an issued sale voucher: payment type and bank account, the received amount
 * in foreign and home currency with exchange rate and quantity, note, variable symbol, order,
 * voucher-ticket value and payment-terminal state. SaleVoucherGuid links each payment to its
 * voucher and is indexed for SQLite lookups. Every setter returns early when the new value equals
 * the stored one, and otherwise calls RaisePropertyChanged, sometimes also for a dependent
 * property. IsDeleteable combines the terminal state with a payment count that is not stored, so a
 * caller must supply that count through SetNumberUsedSaleVoucherPayment before the flag can become
 * true.
 */
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Validation;
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using Velsara.Terminals.Enums;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation.Common;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Typ platby vydané faktury.
    /// </summary>
    public class SaleVoucherPayment : DataMemberWithGuid, IPaymentTypeSupport, IPaymentTerminalStatusSupport, IBankAccountSupport
    {
        #region private properties

        /// <summary>
        /// Backing fields, each written only by its property setter after an equality check, so
        /// assigning the current value again raises nothing.
        /// </summary>
        private Guid? paymentTypeGuid;
        private Guid saleVoucherGuid;
        private decimal? exchangeRate;
        private int? exchangeRateQuantity;
        private decimal receivedAmount;
        private decimal receivedAmountInHomeCurrency;
        private string note;
        private PaymentTerminalStatusEnum paymentTerminalStatus;
        private string variableSymbol;
        private int order;
        private Guid? bankAccountGuid;
        private string name;
        /// <summary>
        /// Written only by SetNumberUsedSaleVoucherPayment and read only by IsDeleteable; it starts
        /// at 0, so IsDeleteable stays false until a count above 1 is set.
        /// </summary>
        private int numberUsedSaleVoucherPayment;
        private decimal? ticketValue;

        #endregion private properties

        #region public properties

        /// <summary>
        /// GUID typu platby dokladu.
        /// </summary>
        public Guid? PaymentTypeGuid
        {
            get => paymentTypeGuid;
            set
            {
                // Nullable Guid comparison: null against null counts as equal and returns early,
                // while null against any Guid counts as a change.
                if (paymentTypeGuid == value)
                {
                    return;
                }

                paymentTypeGuid = value;
                RaisePropertyChanged(nameof(PaymentTypeGuid));
            }
        }

        /// <summary>
        /// GUID vydané faktury, to kterého patří daná platba.
        /// </summary>
        [Indexed]
        public Guid SaleVoucherGuid
        {
            // The [Indexed] attribute gives this column a SQLite index, so looking up payments by
            // their voucher GUID can use it.
            get => saleVoucherGuid;
            set
            {
                if (saleVoucherGuid == value)
                {
                    return;
                }

                saleVoucherGuid = value;
                RaisePropertyChanged(nameof(SaleVoucherGuid));
            }
        }

        /// <summary>
        /// Kurz pro přijatou částku v cizí měně.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRate))]
        [ExchangeRateValidation(ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? ExchangeRate
        {
            get => exchangeRate;
            set
            {
                // Decimal equality ignores scale, so setting 1.50 over a stored 1.5 returns early
                // and the new scale is not kept.
                if (exchangeRate == value)
                {
                    return;
                }

                exchangeRate = value;
                RaisePropertyChanged(nameof(ExchangeRate));
            }
        }

        /// <summary>
        /// Množství odpovídající kurzu pro přijatou částku v cizí měně.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocumentExchangeRateQuantity))]
        [Range(typeof(int), "-2147483648", "2147483647", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public int? ExchangeRateQuantity
        {
            get => exchangeRateQuantity;
            set
            {
                if (exchangeRateQuantity == value)
                {
                    return;
                }

                exchangeRateQuantity = value;
                RaisePropertyChanged(nameof(ExchangeRateQuantity));
            }
        }

        /// <summary>
        /// Přijatá částka v cizí měně.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ReceivedAmount))]
        [SaleVoucherPaymentReceivedAmountValidation]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public virtual decimal ReceivedAmount
        {
            // Virtual, so a derived type can replace this getter and setter; the
            // SaleVoucherPaymentReceivedAmountValidation attribute is checked along with the Range
            // bounds.
            get => receivedAmount;
            set
            {
                if (receivedAmount == value)
                {
                    return;
                }

                receivedAmount = value;
                RaisePropertyChanged(nameof(ReceivedAmount));
                // ReceivedAmountInHomeCurrency is raised too, but its stored field is not
                // recalculated here and keeps whatever its own setter last wrote.
                RaisePropertyChanged(nameof(ReceivedAmountInHomeCurrency));
            }
        }

        /// <summary>
        /// Přijatá částka v české měně.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.ReceivedAmountInHomeCurrency))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal ReceivedAmountInHomeCurrency
        {
            get => receivedAmountInHomeCurrency;
            set
            {
                if (receivedAmountInHomeCurrency == value)
                {
                    return;
                }

                receivedAmountInHomeCurrency = value;
                RaisePropertyChanged(nameof(ReceivedAmountInHomeCurrency));
            }
        }

        /// <summary>
        /// Poznámka k dané platbě.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.Note))]
        [StringLength(255, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string Note
        {
            // The StringLength(255) rule fails validation for longer text; a null note passes it.
            get => note;
            set
            {
                if (note == value)
                {
                    return;
                }

                note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        /// <summary>
        /// Stav platby platebním terminálem
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.PaymentTerminalStatus))]
        [RangeEnum(typeof(PaymentTerminalStatusEnum))]
        public PaymentTerminalStatusEnum PaymentTerminalStatus
        {
            get => paymentTerminalStatus;
            set
            {
                if (paymentTerminalStatus == value)
                {
                    return;
                }

                paymentTerminalStatus = value;
                RaisePropertyChanged(nameof(PaymentTerminalStatus));
                // IsDeleteable reads PaymentTerminalStatus, so its change is raised here as well.
                RaisePropertyChanged(nameof(IsDeleteable));
            }
        }

        /// <summary>
        /// Variabilní symbol platby dokladu.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocVS))]
        [StringLength(20, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string VariableSymbol
        {
            // Limited to 20 characters by StringLength; null passes validation.
            get => variableSymbol;
            set
            {
                if (variableSymbol == value)
                {
                    return;
                }

                variableSymbol = value;
                RaisePropertyChanged(nameof(VariableSymbol));
            }
        }

        /// <summary>
        /// Pořadí platby.
        /// </summary>
        public int Order
        {
            // Stores only this payment's position; other payments are not renumbered when it
            // changes.
            get => order;
            set
            {
                if (order == value)
                {
                    return;
                }

                order = value;
                RaisePropertyChanged(nameof(Order));
            }
        }

        /// <summary>
        /// GUID bankovního účtu dokladu.
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocBankAccount))]
        public Guid? BankAccountGuid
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
        /// [Ignore] keeps Name out of the SQLite table and [IgnoreDataMember] out of data-contract
        /// serialization, so it must be filled again after loading.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public string Name
        {
            get => name;
            set
            {
                if (name == value)
                {
                    return;
                }

                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// True only when the terminal status is neither InProgress nor Success and the supplied
        /// count is above 1. Example: InProgress with count 3 gives false; another status with
        /// count 1 gives false, and with count 2 gives true.
        /// </summary>
        [Ignore]
        [IgnoreDataMember]
        public bool IsDeleteable => PaymentTerminalStatus.NotIn(PaymentTerminalStatusEnum.InProgress, PaymentTerminalStatusEnum.Success) && numberUsedSaleVoucherPayment > 1;

        /// <summary>
        /// Hodnota poukazu platba
        /// </summary>
        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.SaleVoucherTicketValue))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public decimal? TicketValue
        {
            get => ticketValue;
            set
            {
                // Null and 0 are different values here, so switching between them is a change and
                // is raised.
                if (ticketValue == value)
                {
                    return;
                }

                ticketValue = value;
                RaisePropertyChanged(nameof(TicketValue));
            }
        }

        #endregion public properties

        /// <summary>
        /// Nastaví počet použitých platedb vydané faktury
        /// </summary>
        /// <param name="numberUsedSaleVoucherPayment">Počet použitých platedb</param>
        public void SetNumberUsedSaleVoucherPayment(int numberUsedSaleVoucherPayment)
        {
            // No equality check: the count is stored and IsDeleteable is raised on every call,
            // even when the count is unchanged.
            this.numberUsedSaleVoucherPayment = numberUsedSaleVoucherPayment;
            RaisePropertyChanged(nameof(IsDeleteable));
        }
    }
}
