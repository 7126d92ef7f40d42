/*
 * Base for documents that carry payment data: a cash register link, order number and order date, a
 * paid flag and an amount to pay, plus a grid price color chosen from the payment status. Each
 * property setter stores its value and raises a change notification for bound views. The paid flag
 * also raises one for the grid price color. The constructor sets the inherited Date to today, so a
 * new document starts dated on the day it is created. Derived classes supply the item type, which
 * must be a DocumentItem with a parameterless constructor.
 */
namespace Pohoda.Core.DataModels
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Pohoda.Core.Constants;
    using Pohoda.Core.DataModels.Documents;
    using Pohoda.Core.DataModels.Enums;
    using Pohoda.Core.DataModels.Validation;
    using SQLite;
    using Velsara.Common.Extensions;

    public abstract class AccountableDocument<TDocumentItem> : Document<TDocumentItem>, IAccountableDocument
        where TDocumentItem : DocumentItem, new()
    {
        private Guid? _cashRegisterGuid;
        private string _numberOder;
        private DateTime? _dateOrder;
        private decimal _amountToPay;
        private bool _zaplacena;

        /// <summary>
        /// DateTime.Today is the local date at midnight, so new documents default to today's date
        /// until a caller assigns another one.
        /// </summary>
        protected AccountableDocument()
        {
            Date = DateTime.Today;
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocCashRegister))]
        [CashRegisterValidation]
        public Guid? CashRegisterGuid
        {
            get => _cashRegisterGuid;
            set
            {
                _cashRegisterGuid = value;
                RaisePropertyChanged(nameof(CashRegisterGuid));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocOrderNumber))]
        [StringLength(32, ErrorMessageResourceName = nameof(SharedStrings.FieldLengthValidation), ErrorMessageResourceType = typeof(SharedStrings))]
        public string NumberOrder
        {
            get => _numberOder;
            set
            {
                _numberOder = value;
                RaisePropertyChanged(nameof(NumberOrder));
            }
        }

        [Display(ResourceType = typeof(SharedStrings), Name = nameof(SharedStrings.DocOrderDate))]
        [DocumentOrderDateValidation]
        public DateTime? DateOrder
        {
            get => _dateOrder;
            set
            {
                // Stores the result of AdjustKindForDate rather than the raw assigned value.
                _dateOrder = value.AdjustKindForDate();
                RaisePropertyChanged(nameof(DateOrder));
            }
        }

        /// <summary>
        /// Indexed for SQLite lookups but marked IgnoreDataMember, so DataContract serializers do
        /// not write the paid flag.
        /// </summary>
        [Indexed]
        [IgnoreDataMember]
        public bool Zaplacena
        {
            get => _zaplacena;
            set
            {
                // An unchanged assignment returns early, so neither notification fires.
                if (_zaplacena == value)
                {
                    return;
                }

                _zaplacena = value;
                RaisePropertyChanged(nameof(Zaplacena));
                // Bound views re-read the grid price color whenever the paid flag flips.
                RaisePropertyChanged(nameof(GridPriceColor));
            }
        }

        [IgnoreDataMember]
        public decimal AmountToPay
        {
            get => _amountToPay;
            set
            {
                _amountToPay = value;
                RaisePropertyChanged(nameof(AmountToPay));
            }
        }

        /// <summary>
        /// Paid, Unpaid and Overdue get their own colors; any other payment status falls back to
        /// the base color.
        /// </summary>
        public override Color GridPriceColor
        {
            get
            {
                if (PaymentStatus == DocumentPaymentStatus.Paid)
                {
                    return Colors.DocumentPrice.ByPaymentStatus.Paid;
                }

                if (PaymentStatus == DocumentPaymentStatus.Unpaid)
                {
                    return Colors.DocumentPrice.ByPaymentStatus.Unpaid;
                }

                if (PaymentStatus == DocumentPaymentStatus.Overdue)
                {
                    return Colors.DocumentPrice.ByPaymentStatus.Overdue;
                }

                return base.GridPriceColor;
            }
        }
    }
}
