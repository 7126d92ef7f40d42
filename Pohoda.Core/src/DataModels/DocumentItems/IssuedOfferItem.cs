/*
 * Represents one line of an issued offer: prices in a foreign currency, a reference to a card,
 * stock record or address-book entry, and how much of the quantity has been delivered. Each setter
 * ignores a value equal to the current one; otherwise it stores the value and raises a change
 * notification. The total and grid prices are not stored here but computed by the foreign-currency
 * item extension methods. The RaisePropertyChanged override runs the base notification, refreshes
 * the quantity colour when Quantity changes, and then passes each change to the foreign-currency
 * extension.
 */
using SQLite;
using Velsara.Common.Attributes;
using Velsara.Common.Constants.Enums;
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
    public class IssuedOfferItem : DocumentItem, IForeignCurrencyDocumentItem, IRegistrationNumberSupport
    {
        /// <summary>
        /// Backing value for Delivered, compared against Quantity to choose the quantity colour and
        /// shown before the slash in QuantityWithUnit.
        /// </summary>
        private decimal delivered;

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
                // Returning early on an equal value keeps listeners from getting notifications for
                // no change.
                if (itemTemplateRegistrationNumberType == value)
                {
                    return;
                }

                itemTemplateRegistrationNumberType = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Dohromady dodaná množství
        /// </summary>
        public decimal Delivered
        {
            get
            {
                return delivered;
            }
            set
            {
                if (delivered == value)
                {
                    return;
                }

                delivered = value;
                RaisePropertyChanged();
                // These three properties have no setters of their own, so a change in Delivered
                // must notify them explicitly or bound views keep showing stale text and colour.
                RaisePropertyChanged(nameof(HasReceivedOrder));
                RaisePropertyChanged(nameof(QuantityWithUnit));
                RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }
        }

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

        [IgnoreDataMember]
        [Ignore]
        /// <summary>
        /// Cena celkem v cizí měně = UnitPriceInForeignCurrency * Quantity
        /// </summary>
        public decimal TotalPriceInForeignCurrency
        {
            get
            {
                // Computed on every read by the extension method, and marked to be skipped by both
                // the SQLite mapping and data-contract serialization.
                return this.GetForeignCurrencyDocumentItemTotalPriceInForeignCurrency();
            }
        }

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

        /// <summary>
        /// Unlike the grid properties above, this one and GridPriceVat carry no Ignore attributes.
        /// </summary>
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

        public override string QuantityWithUnit
        {
            get
            {
                // Both numbers use at most two decimals, and a null Quantity is shown as 0. For
                // example, Delivered 3, Quantity 10 and Unit "ks" give "3/10 ks".
                var parts = Enumerables.Create(string.Format("{0:0.##}/{1:0.##}", Delivered, Quantity ?? default(decimal)), Unit);

                // Dropping a null or blank Unit avoids a trailing space, so the example above
                // becomes just "3/10".
                return string.Join(" ", parts.WhereNotNullOrWhitespace());
            }
        }

        public override Color QuantityWithUnitColor
        {
            get
            {
                // A zero quantity counts as fully delivered whatever Delivered holds. A null
                // Quantity fails both this test and the next one, because lifted comparisons with
                // null are false, so it falls through to the last branch.
                if (Quantity == 0)
                {
                    return Constants.Colors.DocumentItemQuantity.FullyDelivered;
                }
                else if (Quantity >= 0)
                {
                    // For a positive quantity, with Quantity 10: Delivered 10 or 12 is fully
                    // delivered, 0 is nothing delivered, and 4 is partially delivered.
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
                    // Negative quantities are mirrored. With Quantity -5: Delivered -5 or -7 is
                    // fully delivered, 0 is nothing delivered, and -2 is partially delivered.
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
        /// Returns a stored flag rather than deriving it from Delivered; only SetHasReceivedOrder
        /// changes that flag.
        /// </summary>
        public override bool HasReceivedOrder
        {
            get
            {
                return hasReceivedOrder;
            }
        }

        /// <summary>
        /// There is no equality check here, so HasReceivedOrder is notified on every call, even
        /// when the value stays the same.
        /// </summary>
        public void SetHasReceivedOrder(bool value)
        {
            hasReceivedOrder = value;
            RaisePropertyChanged(nameof(HasReceivedOrder));
        }

        public override async Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            // The base handling runs first so that its own reactions come before the notifications
            // derived here.
            await base.RaisePropertyChanged(changedArgs);

            if (changedArgs.PropertyName == nameof(Quantity))
            {
                // Quantity is declared in the base class, so this override links a change in
                // Quantity to the colour computed from it.
                await RaisePropertyChanged(nameof(QuantityWithUnitColor));
            }

            // Every change, including the colour notification raised just above, is then forwarded
            // to the foreign-currency extension.
            await this.RaiseForeignCurrencyDocumentItemPropertyChanged(changedArgs);
        }

        private Enums.RegistrationNumberType itemTemplateRegistrationNumberType;

        private decimal unitPriceInForeignCurrency;

        private decimal priceInForeignCurrency;

        private decimal priceVatInForeignCurrency;

        private Guid? registrationNumberGuid;

        private string registrationNumberName;

        /// <summary>
        /// Has no public setter; only SetHasReceivedOrder writes it.
        /// </summary>
        private bool hasReceivedOrder;
    }
}
