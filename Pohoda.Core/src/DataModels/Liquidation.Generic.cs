/*
 * Base record of a liquidation against an invoice, holding company, invoice and optional
 * cash-transaction links, amounts, a note and a display currency symbol. Setters for Date, the
 * amounts, Note and CurrencySymbol raise change notifications through the base class, while
 * CreatedDate and Date are normalized by shared extension helpers on every assignment.
 * Deletability and the currency symbol are computed or cached values kept out of both storage and
 * serialization.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using SQLite;
using Velsara.Common.Extensions;

namespace Pohoda.Core.DataModels
{
	public abstract class Liquidation<TLiquidation> : SyncableEntityBase, ILiquidation where TLiquidation : new()
	{
		private DateTimeOffset createdDate;
		private DateTime _date;
		private decimal _amount;
		private decimal amountInForeignCurrency;
		private string _note;
		private string currencySymbol;

		protected Liquidation() { }

		#region ILiquidation Members

		public DateTimeOffset CreatedDate
		{
			get => createdDate;
			// Unlike the other setters, this one raises no property-change notification.
			set => createdDate = DateTimeOffsetExtensions.AdjustZoneForDateWithTime(value);
		}

		public Guid CompanyGuid { get; set; }
		public Guid InvoiceGuid { get; set; }

		public DateTime Date
		{
			get => _date;
			set
			{
				_date = DateTimeExtensions.AdjustKindForDate(value);
				RaisePropertyChanged(nameof(Date));
			}
		}

		[Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.LQAmount))]
		[Required(ErrorMessageResourceName = nameof(SharedStrings.FieldRequiredValidation), ErrorMessageResourceType = typeof(SharedStrings))]
		[Range(-922337203685477.6, 922337203685477.6)]
		public decimal Amount
		{
			get => _amount;
			set
			{
				_amount = value;
				// Raised on every assignment, even when the value is unchanged, unlike
				// AmountInForeignCurrency and CurrencySymbol.
				RaisePropertyChanged(nameof(Amount));
			}
		}

		public decimal AmountInForeignCurrency
		{
			get => amountInForeignCurrency;
			set
			{
				// Returning early on equal values avoids a redundant notification.
				if (amountInForeignCurrency == value) return;
				amountInForeignCurrency = value;
				RaisePropertyChanged(nameof(AmountInForeignCurrency));
			}
		}

		[StringLength(64)]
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

		public bool PhSync { get; set; }

		[IgnoreDataMember]
		[Ignore]
		public virtual bool IsDeleteable => !CashTransactionGuid.HasValue;

		[Ignore]
		[IgnoreDataMember]
		public string CurrencySymbol
		{
			// On first read the home-currency shortcut is cached in the field without raising a
			// notification, so an unset symbol never reads as null.
			get => currencySymbol ?? (currencySymbol = SharedStrings.HomeCurrencyShortcut);
			set
			{
				if (currencySymbol == value) return;
				currencySymbol = value;
				RaisePropertyChanged(nameof(CurrencySymbol));
			}
		}

		#endregion
	}
}
