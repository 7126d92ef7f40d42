/*
 * Holds summary totals for a filtered document list, in home currency and optionally in one
 * foreign currency, along with the captions built for them. Values arrive through setters that
 * skip unchanged values and also announce the derived without-VAT figure. Assigning
 * ForeignCurrency re-announces the captions and the visibility flag that depend on it, through a
 * virtual method that subclasses extend.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.Extensions;
using Velsara.Common.Extensions;
using System;

namespace Pohoda.Core.Filters.SectionModels
{
    public class DocumentFilterSummaryModel : MvvmCross.ViewModels.MvxNotifyPropertyChanged
    {
        private Currency foreignCurrency;
        /// <summary>
        /// There is no equality check here, so reassigning the same currency still raises every
        /// dependent notification.
        /// </summary>
        public virtual Currency ForeignCurrency
        {
            get => this.foreignCurrency;
            set
            {
                this.foreignCurrency = value;
                this.RaiseForeignCurrencyDependentProperties();
            }
        }
        /// <summary>
        /// Read from the session on every access; no change notification is ever raised for it
        /// here.
        /// </summary>
        public bool AreVatPayerDependentPropertiesVisible => App.Session.Company.PayerType == PayerTypeEnum.VatPayer;
        /// <summary>
        /// A null currency makes the negation null, which ?? turns into false; otherwise the
        /// section is visible when IsEmpty reports the Guid as not empty.
        /// </summary>
        public bool IsForeignCurrencySectionVisible => !this.ForeignCurrency?.Guid.IsEmpty() ?? default;
        private decimal totalPrice;
        public virtual decimal TotalPrice
        {
            get => this.totalPrice;
            set
            {
                if (this.totalPrice == value)
                    return;
                this.totalPrice = value;
                this.RaisePropertyChanged(nameof(TotalPrice));
                this.RaisePropertyChanged(nameof(TotalPriceWithoutVat));
            }
        }
        private decimal totalVat;
        public decimal TotalVat
        {
            get => this.totalVat;
            set
            {
                if (this.totalVat == value)
                    return;
                this.totalVat = value;
                this.RaisePropertyChanged(nameof(TotalVat));
                this.RaisePropertyChanged(nameof(TotalPriceWithoutVat));
            }
        }
        /// <summary>
        /// Computed on every read, e.g. TotalPrice 1210 and TotalVat 210 give 1000; both setters
        /// announce it because it has no field of its own.
        /// </summary>
        public decimal TotalPriceWithoutVat => this.TotalPrice - this.TotalVat;
        private string homeCurrencySymbol;
        /// <summary>
        /// Read from the session once and cached, so a later change of home currency is not
        /// reflected; a null result is fetched again on the next read.
        /// </summary>
        public string HomeCurrencySymbol => this.homeCurrencySymbol ??= App.Session.HomeCurrency.GetSymbolOrCode();
        public virtual string TotalPriceTitle => SharedStrings.TotalIn + this.HomeCurrencySymbol;
        public string TotalVatTitle => SharedStrings.TotalVatIn + this.HomeCurrencySymbol;
        public string TotalPriceWithoutVatTitle => SharedStrings.TotalWithoutVatIn + this.HomeCurrencySymbol;
        private decimal foreignTotalPrice;
        public decimal ForeignTotalPrice
        {
            get => this.foreignTotalPrice;
            set
            {
                if (this.foreignTotalPrice == value)
                    return;
                this.foreignTotalPrice = value;
                this.RaisePropertyChanged(nameof(ForeignTotalPrice));
                this.RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVat));
            }
        }
        private decimal foreignTotalVat;
        public decimal ForeignTotalVat
        {
            get => this.foreignTotalVat;
            set
            {
                if (this.foreignTotalVat == value)
                    return;
                this.foreignTotalVat = value;
                this.RaisePropertyChanged(nameof(ForeignTotalVat));
                this.RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVat));
            }
        }
        public decimal ForeignTotalPriceWithoutVat => this.ForeignTotalPrice - this.ForeignTotalVat;
        /// <summary>
        /// With no foreign currency, the null symbol concatenates as an empty string, leaving only
        /// the caption prefix.
        /// </summary>
        public string ForeignTotalPriceTitle => SharedStrings.TotalIn + this.ForeignCurrency?.GetSymbolOrCode();
        public string ForeignTotalVatTitle => SharedStrings.TotalVatIn + this.ForeignCurrency?.GetSymbolOrCode();
        public string ForeignTotalPriceWithoutVatTitle => SharedStrings.TotalWithoutVatIn + this.ForeignCurrency?.GetSymbolOrCode();
        /// <summary>
        /// Raises the base set of currency-dependent notifications; an override should call this
        /// first and then add its own captions.
        /// </summary>
        protected virtual void RaiseForeignCurrencyDependentProperties()
        {
            this.RaisePropertyChanged(nameof(ForeignCurrency));
            this.RaisePropertyChanged(nameof(IsForeignCurrencySectionVisible));
            this.RaisePropertyChanged(nameof(ForeignTotalPriceTitle));
            this.RaisePropertyChanged(nameof(ForeignTotalVatTitle));
            this.RaisePropertyChanged(nameof(ForeignTotalPriceWithoutVatTitle));
        }
    }
}
