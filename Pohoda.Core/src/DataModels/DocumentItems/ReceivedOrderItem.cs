/*
 * Defines the received-order line item as a change-notifying model stored through SQLite-net,
 * holding foreign-currency prices, a delivered quantity and a link to an issued-offer item.
 * Progress is Delivered against the inherited Quantity. The Delivered setter re-raises the
 * quantity text and colour, and the RaisePropertyChanged override re-raises the colour when
 * Quantity itself changes. HasIssuedOffer is derived from IssuedOfferItemGuid. The invoice,
 * issue-slip and sale-voucher flags have no backing link and change only through their Set
 * methods. Grid prices and the foreign-currency total are delegated to the shared extension
 * helpers.
 */
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Extensions;
using Velsara.Common.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Pohoda.Core.DataModels.Validation.Common;
using System.ComponentModel;
using DisplayNameAttribute = Velsara.Common.Attributes.DisplayNameAttribute;
using Pohoda.Core.DataModels.Extensions.Documents;

namespace Pohoda.Core.DataModels.DocumentItems
{
    /// <summary>
    /// Line item of a received order; Delivered counts supply against Quantity, and HasIssuedOffer
    /// is derived from the offer link.
    /// </summary>
    public class ReceivedOrderItem : DocumentItem, IForeignCurrencyDocumentItem, IRegistrationNumberSupport
    {
        /// <summary>
        /// Backing field for Delivered. It starts at 0, which the colour rule treats as nothing
        /// delivered whenever Quantity is non-zero or null.
        /// </summary>
        private decimal delivered;

        /// <summary>
        /// Writing the value already held returns before notifying. Each setter in this class
        /// repeats that guard, so only real changes reach bound views.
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
        /// Od dodavatele
        /// </summary>
        public decimal Delivered
        {
            get
            {
                return delivered;
            }
            set
            {
                // Decimal comparison treats 2.50 and 2.5 as equal, so re-entering the same amount
                // with a different scale raises nothing.
                if (delivered == value)
                {
                    return;
                }

                // HasInvoice is raised here alongside the quantity text and colour, even though
                // its value comes from a flag set through SetHasInvoice.
                delivered = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasInvoice));
                RaisePropertyChanged(nameof(QuantityWithUnit));
                RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }
        }

        /// <summary>
        /// Indexed so that order items can be looked up by their offer item; setting this link also
        /// changes HasIssuedOffer.
        /// </summary>
        [Indexed]
        /// <summary>
        /// GUID navázané požadavku
        /// </summary>
	    public Guid? IssuedOfferItemGuid
        {
            get
            {
                return issuedOfferItemGuid;
            }
            set
            {
                if (issuedOfferItemGuid == value)
                {
                    return;
                }

                issuedOfferItemGuid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The Range attribute only declares bounds for DataAnnotations validation, with its
        /// message taken from SharedStrings.FieldRangeValidation. The setter accepts any decimal.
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
        /// Kept in its own field and stored as given. The setter does not derive it from
        /// UnitPriceInForeignCurrency and Quantity.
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
        /// Computed on every read by the shared foreign-currency helper. The attributes keep it out
        /// of the SQLite table and out of data-contract serialization.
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
        /// Defers to the extension helper with this item, so the grid figure follows whatever the
        /// helper derives from the stored foreign-currency prices.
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
        /// The 0.## format keeps at most two decimals and drops trailing zeros, so Delivered 1.257
        /// against Quantity 3.00 gives "1.26/3". The separator follows the current culture because
        /// no provider is passed.
        /// </summary>
        public override string QuantityWithUnit
        {
            get
            {
                // "delivered/ordered", e.g. 2.5 of 10 gives "2.5/10"; a null Quantity shows as 0.
                var parts = Enumerables.Create(string.Format("{0:0.##}/{1:0.##}", Delivered, Quantity ?? default(decimal)), Unit);

                // A null or blank Unit is filtered out before the join, so no trailing space is
                // left.
                return string.Join(" ", parts.WhereNotNullOrWhitespace());
            }
        }

        /// <summary>
        /// Zero ordered is fully delivered; a negative Quantity flips the comparison, so Delivered
        /// at or below it is full.
        /// </summary>
        public override Color QuantityWithUnitColor
        {
            // Worked cases for Quantity 10: Delivered 10 or 12 is FullyDelivered, 2.5 is
            // PartiallyDelivered, and 0 is NothingDelivered. For Quantity -4: -4 or -6 is full, -1
            // is partial, and 0 is nothing. A null Quantity fails both the == 0 and >= 0 tests and
            // reaches the last branch, where Delivered <= null is false too, so it gives
            // PartiallyDelivered unless Delivered is 0.
            get
            {
                if (Quantity == 0)
                {
                    // Exactly zero ordered counts as fully delivered regardless of Delivered.
                    return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                }
                else if (Quantity >= 0)
                {
                    if (Delivered >= Quantity)
                    {
                        return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                    }
                    else if (Delivered == 0)
                    {
                        return Constants.Colors.DocumentItemQuantity.NothingDelivered;
                    }
                    else
                    {
                        return Constants.Colors.DocumentItemQuantity.PartiallyDelivered;
                    }
                }
                else
                {
                    if (Delivered <= Quantity)
                    {
                        return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                    }
                    else if (Delivered == 0)
                    {
                        return Constants.Colors.DocumentItemQuantity.NothingDelivered;
                    }
                    else
                    {
                        return Constants.Colors.DocumentItemQuantity.PartiallyDelivered;
                    }
                }
            }
        }

        /// <summary>
        /// Derived from IssuedOfferItemGuid only.
        /// </summary>
        public override bool HasIssuedOffer
        {
            get
            {
                // Has no backing field, so it cannot disagree with the link it reads.
                return IssuedOfferItemGuid.HasValue;
            }
        }

        /// <summary>
        /// Returns the flag last passed to SetHasInvoice, and false until then.
        /// </summary>
        public override bool HasInvoice
        {
            get
            {
                return hasInvoice;
            }
        }

        /// <summary>
        /// Set if this document item is linked to invoice.
        /// </summary>
        /// <param name="value">hasInvoice value</param>
        public void SetHasInvoice(bool value)
        {
            // No equality guard: each call raises HasInvoice even when the value is unchanged.
            hasInvoice = value;
            RaisePropertyChanged(nameof(HasInvoice));
        }

        /// <summary>
        /// Reads the flag passed to SetHasIssueSlip. Nothing else in this class writes it.
        /// </summary>
        public override bool HasIssueSlip
        {
            get
            {
                return hasIssueSlip;
            }
        }

        /// <summary>
        /// Set if this document item is linked to issue slip.
        /// </summary>
        /// <param name="value">hasIssueSlip value</param>
        public void SetHasIssueSlip(bool value)
        {
            // Raises HasIssueSlip on every call, including when the flag already has this value.
            hasIssueSlip = value;
            RaisePropertyChanged(nameof(HasIssueSlip));
        }

        /// <summary>
        /// Reads the flag passed to SetHasSaleVoucher, and false until then.
        /// </summary>
        public override bool HasSaleVoucher
        {
            get
            {
                return hasSaleVoucher;
            }
        }

        /// <summary>
        /// Set if this document item is linked to sale voucher.
        /// </summary>
        /// <param name="value">hasSaleVoucher value</param>
        public void SetHasSaleVoucher(bool value)
        {
            // Like the other Set methods, this notifies unconditionally rather than comparing with
            // the old value.
            hasSaleVoucher = value;
            RaisePropertyChanged(nameof(HasSaleVoucher));
        }

        /// <summary>
        /// The base notification runs first; a Quantity change then re-raises the colour, and the
        /// foreign-currency helper is given the change afterwards.
        /// </summary>
        public override async Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // Base listeners are notified and awaited before the colour re-raise and the
            // foreign-currency helper run.
            await base.RaisePropertyChanged(changedArgs);

            // Only a Quantity change needs this here, because Delivered already raises the colour
            // from its own setter. The nested raise names the colour, so it does not re-enter this
            // branch.
            if (changedArgs.PropertyName == nameof(Quantity))
            {
                await RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }

            // Receives every property change after the base has handled it and after any colour
            // re-raise.
            await this.RaiseForeignCurrencyDocumentItemPropertyChanged(changedArgs);
        }

        private Enums.RegistrationNumberType itemTemplateRegistrationNumberType;

        private decimal unitPriceInForeignCurrency;

        private decimal priceInForeignCurrency;

        private decimal priceVatInForeignCurrency;

        /// <summary>
        /// Null means no linked issued-offer item, and HasIssuedOffer then reads false.
        /// </summary>
        private Guid? issuedOfferItemGuid;

        private Guid? registrationNumberGuid;

        private string registrationNumberName;

        private bool hasInvoice;

        private bool hasIssueSlip;

        private bool hasSaleVoucher;
    }
}
