/*
 * The price types offered for VAT entry: without VAT, with VAT, and reverse charge, which is left
 * out when the application locale is Slovak. Both lists are built on first access and cached, so
 * the locale is read only once. Later changes to ApplicationLocale do not affect lists that
 * already exist.
 */
namespace Pohoda.Core.DataModels.GeneralListItems
{
    using System.Collections.Generic;
    using System.Linq;
    using Pohoda.Core.Util;
    using Velsara.Common.Constants.Enums;
    using Velsara.Common.Extensions.SpecificEnumExtensions;

    public class PriceType
    {
        #region  Public Properties and Indexers
        /// <summary>
        /// The list is built on the first read only. Under a Slovak locale it has 2 items;
        /// otherwise it has 3, with reverse charge last.
        /// </summary>
        public static List<PriceType> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<PriceType>() { PriceTypeNoVat, PriceTypeWithVat, };

                    if (!ApplicationLocale.IsSlovak)
                    {
                        items.Add(PriceTypeReverseCharge);
                    }
                }

                return items;
            }
        }

        /// <summary>
        /// Items are compared by reference, which works because Items holds the same static
        /// PriceTypeReverseCharge instance. The result always has the two VAT items, whatever the
        /// locale.
        /// </summary>
        public static List<PriceType> ItemsWithoutReverseCharge => itemsWithoutReverseCharge ?? (itemsWithoutReverseCharge = Items.Where(x => x != PriceTypeReverseCharge).ToList());

        public string Value { get; set; }

        /// <summary>
        /// Both flags derive from PriceVatType through extension methods, so they cannot disagree
        /// with it.
        /// </summary>
        public bool IsVatIncluded => this.PriceVatType.ToPayVatBool();

        public bool IsReverseCharge => this.PriceVatType.ToReverseChargeBool();

        public PriceVatTypeEnum PriceVatType { get; set; }
        #endregion

        public override string ToString()
        {
            // The localized Value is what list controls display.
            return this.Value;
        }

        private static List<PriceType> items;
        private static List<PriceType> itemsWithoutReverseCharge;

        private static readonly PriceType PriceTypeNoVat = new PriceType {Value = SharedStrings.PriceTypeNoDPH, PriceVatType = PriceVatTypeEnum.WithoutVAT};

        private static readonly PriceType PriceTypeWithVat = new PriceType {Value = SharedStrings.PriceTypeWithDPH, PriceVatType = PriceVatTypeEnum.WithVat};

        private static readonly PriceType PriceTypeReverseCharge = new PriceType {Value = SharedStrings.PriceTypeTransferred, PriceVatType = PriceVatTypeEnum.WithReverseCharge};
    }
}
