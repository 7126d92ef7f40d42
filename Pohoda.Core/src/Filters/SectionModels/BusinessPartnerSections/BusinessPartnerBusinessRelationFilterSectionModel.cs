/*
 * Business relation section with a "not selected" option that cannot be on together with customer
 * or supplier. Turning NotSelected on clears both. Turning customer or supplier on clears
 * NotSelected. The setters react only when a value becomes true, and the equality guards stop the
 * changes from looping back on each other.
 */
using Velsara.Common.Extensions;

namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    public class BusinessPartnerBusinessRelationFilterSectionModel : FilterSectionModelBase
    {
        private bool isNotSelected;
        private bool isCustomer;
        private bool isSupplier;
        /// <summary>
        /// This flag stands apart from the exclusivity rules and from IsDefault, so changing it
        /// never makes the section non-default.
        /// </summary>
        private bool canReturnOnlySupplierOrCustomerWhenBothSelectedInFilter;

        public bool IsNotSelected
        {
            get { return isNotSelected; }
            set
            {
                if (isNotSelected == value)
                {
                    return;
                }

                isNotSelected = value;
                RaisePropertyChanged(() => IsNotSelected);

                // Only turning it on has an effect. Turning it off selects nothing, so all three
                // flags can end up false.
                if(IsNotSelected)
                {
                    SetCustomerAndSupplierNotSelected();
                }
            }
        }

        public bool IsCustomer
        {
            get { return isCustomer; }
            set
            {
                if (isCustomer == value)
                {
                    return;
                }

                isCustomer = value;
                RaisePropertyChanged(() => IsCustomer);

                // Setting IsCustomer to true sets IsNotSelected to false. Since that new value is
                // false, the clearing step is not triggered, and the cascade stops after one step.
                if (IsCustomer)
                {
                    SetIsSelected();
                }
            }
        }

        public bool IsSupplier
        {
            get { return isSupplier; }
            set
            {
                if (isSupplier == value)
                {
                    return;
                }

                isSupplier = value;
                RaisePropertyChanged(() => IsSupplier);

                if (IsSupplier)
                {
                    SetIsSelected();
                }
            }
        }

        public bool CanReturnOnlySupplierOrCustomerWhenBothSelectedInFilter
        {
            get => canReturnOnlySupplierOrCustomerWhenBothSelectedInFilter;
            set
            {
                if (canReturnOnlySupplierOrCustomerWhenBothSelectedInFilter == value)
                {
                    return;
                }

                canReturnOnlySupplierOrCustomerWhenBothSelectedInFilter = value;
                RaisePropertyChanged(() => CanReturnOnlySupplierOrCustomerWhenBothSelectedInFilter);
            }
        }

        /// <summary>
        /// Runs only when customer or supplier has just become true. The early return skips a
        /// redundant set.
        /// </summary>
        private void SetIsSelected()
        {
            if (!IsNotSelected)
            {
                return;
            }

            IsNotSelected = false;
        }

        /// <summary>
        /// Each flag is set to false, and a false value never calls SetIsSelected, so this cannot
        /// re-enter the NotSelected setter.
        /// </summary>
        private void SetCustomerAndSupplierNotSelected()
        {
            if (IsCustomer)
            {
                IsCustomer = false;
            }

            if (IsSupplier)
            {
                IsSupplier = false;
            }
        }

        /// <summary>
        /// Default needs NotSelected on and both roles off. A state with all three false, reached
        /// by unchecking customer and supplier, is therefore not default.
        /// </summary>
        public override bool IsDefault()
            => IsNotSelected && !IsSupplier && !IsCustomer;

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
