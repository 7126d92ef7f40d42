/*
 * Defines the issue-slip line item as a change-notifying model stored through SQLite-net. Plain
 * setters keep their own backing fields and raise a change only when the value really differs,
 * while the quantity text, its colour, the link flag and the grid prices are computed on each
 * read. Progress is TransferredQuantity against the inherited Quantity, so a change to either must
 * re-raise the text and colour; the TransferredQuantity setter and the RaisePropertyChanged
 * override share that work. The three foreign-currency prices are stored fields, and the grid
 * values and total come from the shared foreign-currency extension helpers. HasInvoice depends on
 * no field here and changes only through SetHasInvoice.
 */
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Validation.Common;
using System.ComponentModel;
using DisplayNameAttribute = Velsara.Common.Attributes.DisplayNameAttribute;
using Pohoda.Core.DataModels.Extensions.Documents;

namespace Pohoda.Core.DataModels.DocumentItems
{
    /// <summary>
    /// Line item of an issue slip; progress is measured by TransferredQuantity, and
    /// HasReceivedOrder is derived from the linked received-order item.
    /// </summary>
    public class IssueSlipItem : DocumentItem, IForeignCurrencyDocumentItem, IRegistrationNumberWithExpirationSupport, ILinkedToReceivedOrderDocumentItem, IWarrantySupport
    {
        /// <summary>
        /// Backing field for TransferredQuantity. It starts at 0, which the colour rule reads as
        /// nothing delivered unless Quantity is also 0.
        /// </summary>
        private decimal transferredQuantity;

        /// <summary>
        /// Assigning the value already held returns early and raises nothing. Every setter in this
        /// class keeps that guard, so bound views are not refreshed for writes that change nothing.
        /// </summary>
        [DisplayResourceManager]
        [RangeEnum(typeof(Enums.RegistrationNumberType))]
        /// <summary>
        /// Typ čísla karty v šabloně položky
        /// </summary>
	    public Enums.RegistrationNumberType ItemTemplateRegistrationNumberType
        {
            get
            {
                return itemTemplateRegistrationNumberType;
            }
            set
            {
                if (itemTemplateRegistrationNumberType == value)
                {
                    return;
                }

                itemTemplateRegistrationNumberType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Převedené množství
        /// </summary>
        public decimal TransferredQuantity
        {
            get
            {
                return transferredQuantity;
            }
            set
            {
                // Decimal equality ignores scale, so writing 3.0 over 3 counts as no change and
                // raises none of the four notifications below.
                if (transferredQuantity == value)
                {
                    return;
                }

                // The quantity text, its colour and HasReceivedOrder are re-raised because bound
                // views read them.
                transferredQuantity = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasReceivedOrder));
                RaisePropertyChanged(nameof(QuantityWithUnit));
                RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }
        }

        /// <summary>
        /// Worked cases for Quantity 4: TransferredQuantity 3 gives PartiallyDelivered, 4 or 6
        /// gives FullyDelivered, and 0 gives NothingDelivered. For Quantity -5: -5 or -7 gives
        /// FullyDelivered, and -2 gives PartiallyDelivered. A positive transfer such as 1 is also
        /// PartiallyDelivered, because only exactly zero counts as nothing.
        /// </summary>
        public override Color QuantityWithUnitColor
        {
            get
            {
                // Same status rule as the order items, with the last two branches swapped: any
                // non-zero transfer below the target is partial, and zero is nothing delivered. A
                // negative Quantity reverses the comparison.
                if (Quantity == 0)
                {
                    // Exactly zero to issue is shown as fully delivered whatever has been
                    // transferred.
                    return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                }
                else if (Quantity >= 0)
                {
                    // Over-transfer, e.g. 5 against 4, still counts as full, because the test is
                    // >= rather than equality.
                    if (TransferredQuantity >= Quantity)
                    {
                        return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                    }
                    else if (TransferredQuantity != 0)
                    {
                        return Constants.Colors.DocumentItemQuantity.PartiallyDelivered;
                    }
                    else
                    {
                        return Constants.Colors.DocumentItemQuantity.NothingDelivered;
                    }
                }
                else
                {
                    // A null Quantity also ends up in this branch, because lifted comparisons with
                    // null are false in both tests above. TransferredQuantity <= null is false as
                    // well, so a null Quantity gives PartiallyDelivered for a non-zero transfer
                    // and NothingDelivered for zero.
                    if (TransferredQuantity <= Quantity)
                    {
                        return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                    }
                    else if (TransferredQuantity != 0)
                    {
                        return Constants.Colors.DocumentItemQuantity.PartiallyDelivered;
                    }
                    else
                    {
                        return Constants.Colors.DocumentItemQuantity.NothingDelivered;
                    }
                }
            }
        }

        /// <summary>
        /// Derived only from ReceivedOrderItemGuid, so it is not stored and has no setter.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override bool HasReceivedOrder
        {
            get
            {
                return ReceivedOrderItemGuid.HasValue;
            }
        }

        /// <summary>
        /// SQLite-net builds a database index on this column, so queries that filter issue-slip
        /// items by their linked order item need not scan the table.
        /// </summary>
        [Indexed]
        /// <summary>
        /// GUID navázané přijaté objednávky
        /// </summary>
	    public Guid? ReceivedOrderItemGuid
        {
            get
            {
                return receivedOrderItemGuid;
            }
            set
            {
                if (receivedOrderItemGuid == value)
                {
                    return;
                }

                // Setting or clearing the link changes HasReceivedOrder, so that change is raised
                // as well.
                receivedOrderItemGuid = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasReceivedOrder));
            }
        }

        /// <summary>
        /// The 0.## format keeps at most two decimals and drops trailing zeros, so 1.257 shows as
        /// 1.26 and 2.50 as 2.5. The decimal separator follows the current culture because no
        /// format provider is passed.
        /// </summary>
        public override string QuantityWithUnit
        {
            get
            {
                // "transferred/ordered", e.g. 3 of 4 pieces gives "3/4 ks"; a null Quantity shows
                // as 0.
                var parts = Enumerables.Create(string.Format("{0:0.##}/{1:0.##}", TransferredQuantity, Quantity ?? default(decimal)), Unit);

                // WhereNotNullOrWhitespace drops a null or blank Unit, so an item without a unit
                // yields just "3/4" with no trailing space.
                return string.Join(" ", parts.WhereNotNullOrWhitespace());
            }
        }

        /// <summary>
        /// The Range attribute bounds the value for DataAnnotations validation and takes its error
        /// text from SharedStrings.FieldRangeValidation. The setter itself does not check the
        /// bounds.
        /// </summary>
        [DisplayResourceManager]
        [DisplayName("DocumentItemUnitPriceInForeignCurrency", typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal UnitPriceInForeignCurrency
        {
            get
            {
                return unitPriceInForeignCurrency;
            }
            set
            {
                if (unitPriceInForeignCurrency == value)
                {
                    return;
                }

                unitPriceInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Held in its own field. The setter stores the value as given and does not recompute it
        /// from UnitPriceInForeignCurrency and Quantity.
        /// </summary>
        [DisplayResourceManager]
        [DisplayName("DocumentItemPriceInForeignCurrency", typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        /// <summary>
        /// Cena v cizí měně = UnitPriceInForeignCurrency * Quantity
        /// </summary>
        public decimal PriceInForeignCurrency
        {
            get
            {
                return priceInForeignCurrency;
            }
            set
            {
                if (priceInForeignCurrency == value)
                {
                    return;
                }

                priceInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        [DisplayResourceManager]
        [DisplayName("DocumentItemPriceVatInForeignCurrency", typeof(SharedStrings))]
        [Range(typeof(decimal), "-922337203685477,5808", "922337203685477,5807", ErrorMessageResourceType = typeof(SharedStrings), ErrorMessageResourceName = nameof(SharedStrings.FieldRangeValidation))]
        public decimal PriceVatInForeignCurrency
        {
            get
            {
                return priceVatInForeignCurrency;
            }
            set
            {
                if (priceVatInForeignCurrency == value)
                {
                    return;
                }

                priceVatInForeignCurrency = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Has no backing field: each read asks the shared foreign-currency helper, which the other
        /// item classes here also call. The two attributes keep it out of the table and out of
        /// data-contract serialization.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        /// <summary>
        /// Cena celkem v cizí měně = UnitPriceInForeignCurrency * Quantity
        /// </summary>
        public decimal TotalPriceInForeignCurrency
        {
            get
            {
                return this.GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency();
            }
        }

        /// <summary>
        /// Overrides the base grid value by passing this item to the foreign-currency extension
        /// helper, so the figure follows whatever that helper derives from the item's stored
        /// prices.
        /// </summary>
        [IgnoreDataMember]
        [Ignore]
        public override decimal GridTotalPrice
        {
            get
            {
                return this.GetForeignCurrencyDocumentItemGridTotalPrice();
            }
        }

        [IgnoreDataMember]
        [Ignore]
        public override decimal? GridUnitPrice
        {
            get
            {
                return this.GetForeignCurrencyDocumentItemGridUnitPrice();
            }
        }

        public override decimal GridPrice
        {
            get
            {
                return this.GetForeignCurrencyDocumentItemGridPrice();
            }
        }

        public override decimal GridPriceVat
        {
            get
            {
                return this.GetForeignCurrencyDocumentItemGridPriceVat();
            }
        }

        /// <summary>
        /// Reads the flag passed to SetHasInvoice. It is false until then, and nothing else in this
        /// class writes it.
        /// </summary>
        public override bool HasInvoice
        {
            get
            {
                return hasInvoice;
            }
        }

        /// <summary>
        /// HasInvoice has no stored link on this item; the caller sets the flag.
        /// </summary>
        public void SetHasInvoice(bool value)
        {
            // Unlike the property setters this has no equality guard, so calling it with the
            // current value still raises HasInvoice.
            hasInvoice = value;
            RaisePropertyChanged(nameof(HasInvoice));
        }

        /// <summary>
        /// The length and its unit are stored as separate fields. A null length is allowed by the
        /// type, and the custom WarrantyLengthValidation attribute is attached for validation.
        /// </summary>
        [DisplayResourceManager]
        [Validation.WarrantyLengthValidation]
        /// <summary>
        /// Delka záruky
        /// </summary>
        public int? WarrantyLength
        {
            get
            {
                return warrantyLength;
            }
            set
            {
                if (warrantyLength == value)
                {
                    return;
                }

                warrantyLength = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Until it is set, the unit holds the enum's zero value.
        /// </summary>
        [DisplayResourceManager]
        [RangeEnum(typeof(WarrantyUnitEnum))]
	    public WarrantyUnitEnum WarrantyUnit
        {
            get
            {
                return warrantyUnit;
            }
            set
            {
                if (warrantyUnit == value)
                {
                    return;
                }

                warrantyUnit = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Odkaz na celek karty, záznam skladu nebo adresář
        /// </summary>
        public Guid? RegistrationNumberGuid
        {
            get
            {
                return registrationNumberGuid;
            }
            set
            {
                if (registrationNumberGuid == value)
                {
                    return;
                }

                registrationNumberGuid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Název karty, záznam skladu nebo adresáře
        /// </summary>
        public string RegistrationNumberName
        {
            get
            {
                return registrationNumberName;
            }
            set
            {
                if (registrationNumberName == value)
                {
                    return;
                }

                registrationNumberName = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Datum expirace
        /// </summary>
	    public DateTime? ExpirationDate
        {
            // Nullable, so an item without an expiration date keeps null. DateTime equality
            // compares ticks and ignores Kind, so reassigning the same instant with a different
            // Kind raises nothing.
            get
            {
                return expirationDate;
            }
            set
            {
                if (expirationDate == value)
                {
                    return;
                }

                expirationDate = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Runs the base notification first, then re-raises the colour when Quantity changes,
        /// because the colour depends on it, and then lets the foreign-currency helper react to the
        /// change.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // Awaiting the base first means base listeners see the change before the colour and
            // foreign-currency notifications follow.
            await base.RaisePropertyChanged(changedArgs);

            // The nested raise names QuantityWithUnitColor, not Quantity, so this branch cannot
            // fire again for it. Changes to TransferredQuantity raise the colour from their own
            // setter instead.
            if (changedArgs.PropertyName == nameof(Quantity))
            {
                await RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }

            // Runs for every property name, after the base and any colour re-raise have completed.
            await this.RaiseForeignCurrencyDocumentItemPropertyChanged(changedArgs);
        }

        /// <summary>
        /// Null means no linked received-order item, which HasReceivedOrder reports as false.
        /// </summary>
        private Guid? receivedOrderItemGuid;

        private Enums.RegistrationNumberType itemTemplateRegistrationNumberType;

        private decimal unitPriceInForeignCurrency;

        private decimal priceInForeignCurrency;

        private decimal priceVatInForeignCurrency;

        private bool hasInvoice;

        private int? warrantyLength;

        private WarrantyUnitEnum warrantyUnit;

        private Guid? registrationNumberGuid;

        private string registrationNumberName;

        private DateTime? expirationDate;
    }
}
