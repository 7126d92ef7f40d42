/*
 * A VAT rate list item with a validity window, a sort number, a tariff and a coefficient. It
 * implements IVatRate for the calculation library.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System;

    using Velsara.Calculations.Interfaces;
    using Velsara.Common.Constants.Enums;
    using Velsara.Common.Extensions;

    public class VatRateItem : GeneralListItem, IVatRate
    {
        #region  Public Properties and Indexers
        public DateTime? ValidFrom
        {
            get => this.validFrom;
            // Every stored date passes through AdjustKindForDate, so both validity bounds are
            // stored already adjusted. Null passes through the same call.
            set => this.validFrom = value.AdjustKindForDate();
        }

        public DateTime? ValidTo
        {
            get => this.validTo;
            set => this.validTo = value.AdjustKindForDate();
        }

        public int VatSort { get; set; }

        /// <summary>
        /// VatSort is cast to the enum unchecked. An integer with no matching member produces an
        /// undefined enum value instead of an error.
        /// </summary>
        public VatRateTypeEnum VatRateType => (VatRateTypeEnum)this.VatSort;

        public decimal VatTariff { get; set; }

        public decimal Coefficient { get; set; }
        #endregion

        #region Fields
        private DateTime? validFrom;

        private DateTime? validTo;
        #endregion
    }
}
