/*
 * Abstract base that holds an optional quantity and a measure unit as extra item-template
 * criteria, with setters that notify only on a change.
 */
using MvvmCross.Commands;
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.ItemTemplateSections
{   
    public abstract class OtherOptionsFilterSectionModelBase : FilterSectionModelBase
    { 
        private decimal? quantity;
        public decimal? Quantity
        {
            get => quantity;
            set
            {
                if (quantity == value)
                {
                    return;
                }

                quantity = value;
                RaisePropertyChanged(() => Quantity);
            }
        }

        private string measureUnit;
        public string MeasureUnit
        {
            get => measureUnit;
            set
            {
                if (measureUnit == value)
                {
                    return;
                }

                measureUnit = value;
                RaisePropertyChanged(() => MeasureUnit);
            }
        }

        /// <summary>
        /// The section is default while Quantity is null and MeasureUnit is blank. A quantity of 0
        /// still counts as set, because only null is treated as unset.
        /// </summary>
        public override bool IsDefault() => Quantity == null && MeasureUnit.IsNullOrWhiteSpace();

        /// <summary>
        /// Empty is the same state as default.
        /// </summary>
        public override bool IsEmpty() => IsDefault();
    }
}
