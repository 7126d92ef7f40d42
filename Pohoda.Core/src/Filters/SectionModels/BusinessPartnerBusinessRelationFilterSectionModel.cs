/*
 * Holds the customer and supplier choice for a business-partner filter, and each setter raises a
 * change notification only when its value actually changes.
 */
namespace Pohoda.Core.Filters.SectionModels
{
    public class BusinessPartnerBusinessRelationFilterSectionModel : FilterSectionModelBase
    {
        private bool isCustomer;
        private bool isSupplier;

        public bool IsCustomer
        {
            get => isCustomer;
            set
            {
                if (isCustomer == value)
                {
                    return;
                }

                isCustomer = value;
                RaisePropertyChanged(nameof(IsCustomer));
            }
        }

        public bool IsSupplier
        {
            get => isSupplier;
            set
            {
                if (isSupplier == value)
                {
                    return;
                }

                isSupplier = value;
                RaisePropertyChanged(nameof(IsSupplier));
            }
        }

        /// <summary>
        /// Only the case where both flags are true counts as default and as empty. With both false,
        /// this method returns false.
        /// </summary>
        public override bool IsDefault()
        {
            return IsSupplier && IsCustomer;
        }

        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
