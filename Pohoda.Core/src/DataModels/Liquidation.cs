/*
 * Models a payment applied to an invoice: its amounts, date, note and link to a cash transaction.
 * Date and CreatedDate are normalized by extension methods when set, and most editable properties
 * raise change notifications. IsDeleteable is derived from the cash transaction link and the sync
 * fields. CurrencySymbol falls back to the home currency shortcut.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Pohoda.Core.DataModels.Validation;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using SQLite;

namespace Pohoda.Core.DataModels
{
    /// <summary>
    /// Base class for a payment that settles an invoice, with sync state from PhSyncableEntityBase.
    /// </summary>
    public abstract class Liquidation : PhSyncableEntityBase, ILiquidation, ICreatedDateSupport
    {
        private DateTimeOffset createdDate;

        public DateTimeOffset CreatedDate
        {
            get => createdDate;
            set
            {
                // This setter raises no notification.
                createdDate = value.AdjustZoneForDateWithTime();
            }
        }

        public Guid CompanyGuid { get; set; }
        public Guid InvoiceGuid { get; set; }

        private DateTime _date;

        [LiquidationDateValidation]
        public DateTime Date
        {
            get => _date;
            set
            {
                // The kind is adjusted before the value is stored. The notification is raised on
                // every set, even when the value is unchanged.
                _date = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(Date));
            }
        }

        private decimal _amount;

        [Display(ResourceType = typeof(SharedStrings), Name = "LQAmount"),
         Required(ErrorMessageResourceName = "FieldRequiredValidation", ErrorMessageResourceType = typeof(SharedStrings)),
         Range(-9.223372036854776E14, 9.223372036854776E14)]
        public decimal Amount
        {
            get => _amount;
            set
            {
                _amount = value;
                RaisePropertyChanged(nameof(Amount));
            }
        }

        private decimal amountInForeignCurrency;

        [LiquidationAmountInForeignCurrencyValidation]
        public decimal AmountInForeignCurrency
        {
            get => amountInForeignCurrency;
            set
            {
                // Unlike Date and Amount, setting an equal value returns early, so no notification
                // is raised.
                if (amountInForeignCurrency == value) return;

                amountInForeignCurrency = value;
                RaisePropertyChanged(nameof(AmountInForeignCurrency));
            }
        }

        private string _note;

        [StringLength(64, MinimumLength = 0)]
        public string Note
        {
            get => _note;
            set
            {
                _note = value;
                RaisePropertyChanged(nameof(Note));
            }
        }

        public Guid? CashTransactionGuid { get; set; }
        public string CashTransactionDocumentNumber { get; set; }
        public LiquidationOriginEnum LiquidationOrigin { get; set; }
        public int? PhSyncStatus { get; set; }

        /// <summary>
        /// Neither persisted nor serialized. In this base rule, any link to a cash transaction
        /// blocks deletion, and a record with no sync date is deletable. For example, with no cash
        /// transaction, a sync date, sync status 2 and the default origin, the result is true. The
        /// same record with a null sync status gives false.
        /// </summary>
        [IgnoreDataMember, Ignore]
        public virtual bool IsDeleteable =>
            CashTransactionGuid.HasValue == false &&
            (PhSyncDate.HasValue == false ||(PhSyncDate.HasValue && PhSyncStatus.HasValue && LiquidationOrigin == default(LiquidationOriginEnum)));

        private string currencySymbol;

        [Ignore, IgnoreDataMember]
        public string CurrencySymbol
        {
            // The home currency shortcut is cached on the first read when no symbol is set.
            get => currencySymbol ?? (currencySymbol = SharedStrings.HomeCurrencyShortcut);
            set
            {
                // Setting null makes the next read cache the home currency shortcut again.
                if (currencySymbol == value) return;

                currencySymbol = value;
                RaisePropertyChanged(nameof(CurrencySymbol));
            }
        }
    }
}
