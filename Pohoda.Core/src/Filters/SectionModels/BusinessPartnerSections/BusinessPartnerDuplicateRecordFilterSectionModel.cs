
/*
 * Keeps four bindable duplicate-check flags as a filter section, with each setter raising
 * PropertyChanged only when the value actually changes. IsDefault and IsEmpty read the same four
 * flags, so callers get one answer from either check.
 */
namespace Pohoda.Core.Filters.SectionModels.BusinessPartnerSections
{
    /// <summary>
    /// Duplicate-record section. Each flag picks a field to check for duplicates, and the section
    /// is default only when no flag is set.
    /// </summary>
    public class BusinessPartnerDuplicateRecordFilterSectionModel : FilterSectionModelBase
    {
        /// <summary>
        /// The backing fields are written only through their matching setters, so every real change
        /// is announced to bound views.
        /// </summary>
        private bool isCompanyDuplicate;
        private bool isIdentificationNumberDuplicate;
        private bool isStreetDuplicate;
        private bool isAddressDuplicate;

        public bool IsCompanyDuplicate
        {
            get => isCompanyDuplicate;
            set
            {
                // Equality guard, so setting true twice in a row raises only one notification.
                if (isCompanyDuplicate == value)
                {
                    return;
                }

                isCompanyDuplicate = value;
                // The expression form names the property, so renaming it keeps the notified name
                // in step.
                RaisePropertyChanged(() => IsCompanyDuplicate);
            }
        }

        public bool IsIdentificationNumberDuplicate
        {
            get => isIdentificationNumberDuplicate;
            set
            {
                if (isIdentificationNumberDuplicate == value)
                {
                    return;
                }

                isIdentificationNumberDuplicate = value;
                RaisePropertyChanged(() => IsIdentificationNumberDuplicate);
            }
        }

        public bool IsStreetDuplicate
        {
            get => isStreetDuplicate;
            set
            {
                if (isStreetDuplicate == value)
                {
                    return;
                }

                isStreetDuplicate = value;
                RaisePropertyChanged(() => IsStreetDuplicate);
            }
        }

        public bool IsAddressDuplicate
        {
            get => isAddressDuplicate;
            set
            {
                if (isAddressDuplicate == value)
                {
                    return;
                }

                isAddressDuplicate = value;
                RaisePropertyChanged(() => IsAddressDuplicate);
            }
        }

        /// <summary>
        /// A fresh instance is default, since every flag starts false.
        /// </summary>
        public override bool IsDefault() => !IsCompanyDuplicate && !IsIdentificationNumberDuplicate && !IsStreetDuplicate && !IsAddressDuplicate;

        /// <summary>
        /// Empty defers to IsDefault, so setting any single flag, for example IsStreetDuplicate,
        /// makes the section both non-default and non-empty.
        /// </summary>
        public override bool IsEmpty()
        {
            return IsDefault();
        }
    }
}
