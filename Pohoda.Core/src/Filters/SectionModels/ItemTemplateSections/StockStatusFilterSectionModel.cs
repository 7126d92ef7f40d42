/*
 * Stock-status criteria made of an optional quantity range plus flags for items with zero stock
 * and with negative stock. Setters raise notifications only when a value changes. The checks below
 * treat the section as untouched only when none of the four criteria is set.
 */
namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{
    public class StockStatusFilterSectionModel : FilterSectionModelBase
    {
        private decimal? quantityFrom;
        public decimal? QuantityFrom
        {
            get => quantityFrom;
            set
            {
                if (quantityFrom == value)
                {
                    return;
                }

                quantityFrom = value;
                RaisePropertyChanged(() => QuantityFrom);
            }
        }

        private decimal? quantityTo;
        public decimal? QuantityTo
        {
            get => quantityTo;
            set
            {
                if (quantityTo == value)
                {
                    return;
                }

                quantityTo = value;
                RaisePropertyChanged(() => QuantityTo);
            }
        }

        private bool hasItemsWithZero;
        public bool HasItemsWithZero
        {
            get => hasItemsWithZero;
            set
            {
                if (hasItemsWithZero == value)
                {
                    return;
                }

                hasItemsWithZero = value;
                RaisePropertyChanged(() => HasItemsWithZero);
            }
        }

        private bool hasItemsWithNegativeStock;
        public bool HasItemsWithNegativeStock
        {
            get => hasItemsWithNegativeStock;
            set
            {
                if (hasItemsWithNegativeStock == value)
                {
                    return;
                }

                hasItemsWithNegativeStock = value;
                RaisePropertyChanged(() => HasItemsWithNegativeStock);
            }
        }

        /// <summary>
        /// The section is default only with both bounds null and both flags off. A bound of 0
        /// counts as set, because only null is treated as unset.
        /// </summary>
        public override bool IsDefault() => QuantityFrom == null && QuantityTo == null && HasItemsWithZero == false && HasItemsWithNegativeStock == false;

        /// <summary>
        /// Empty equals default.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
