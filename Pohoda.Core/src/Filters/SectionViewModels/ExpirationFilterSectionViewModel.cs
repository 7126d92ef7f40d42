/*
 * Drives the expiration-date filter section, whose editability follows the batch flag of the
 * registration-number section. A messenger subscription receives that section's change message and
 * sets IsFilterEditable, which enables or disables the date range and, when disabling, clears its
 * dates.
 */
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using Pohoda.Core.Filters.Enums;
using Pohoda.Core.Filters.SectionModels.ItemTemplateSections;
using Pohoda.Core.Messenger;

namespace Pohoda.Core.Filters.SectionViewModels
{
    public class ExpirationFilterSectionViewModel : FilterSectionWithDateFromToViewModelBase<ExpirationFilterSectionModel>
    {
        private bool isExpirationRangeEnabled = true;

        private MvxSubscriptionToken onRegistrationNumberFilterSectionModelChangedSubscriptionToken;

        public bool IsExpirationRangeEnabled
        {
            get => isExpirationRangeEnabled;
            set
            {
                if (isExpirationRangeEnabled == value)
                {
                    return;
                }

                isExpirationRangeEnabled = value;

                RaisePropertyChanged(nameof(IsExpirationRangeEnabled));
            }
        }
        
        /// <summary>
        /// The setter has no equality guard, so each message reapplies these steps; disabling
        /// always clears both dates and turns the date part off.
        /// </summary>
        public override bool IsFilterEditable
        {
            get => base.IsFilterEditable;
            set
            {
                base.IsFilterEditable = value;

                IsExpirationRangeEnabled = value;
                if (!value)
                {
                    Filter.IsDateFromToPartEnabled = false;
                    Filter.DateFromToFilter.DateFrom = default;
                    Filter.DateFromToFilter.DateTo = default;
                }
                else
                {
                    // Re-enabling turns the date part on only when the selected option is
                    // WithExpirationDate; the cleared dates are not restored.
                    Filter.IsDateFromToPartEnabled = Filter.SelectedExpirationDate == ExpirationDateEnum.WithExpirationDate;
                }
            }
        }

        public ExpirationFilterSectionViewModel()
        {
            // pri zmene IsRegistrationNumberPartEnabled v registracnim cisle se zmeni i datum expirace
            onRegistrationNumberFilterSectionModelChangedSubscriptionToken =
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<RegistrationNumberFilterSectionModelChangedMessage>(OnRegistrationNumberFilterSectionModelChanged);
        }

        private void OnRegistrationNumberFilterSectionModelChanged(RegistrationNumberFilterSectionModelChangedMessage message)
        {
            // HasBatch false makes the section read-only and clears its dates through the override
            // above.
            IsFilterEditable = message.Model.HasBatch;
        }

        /// <summary>
        /// Ends the messenger subscription; after this the section no longer reacts to
        /// registration-number changes.
        /// </summary>
        public void DisposeTokens()
        {
            onRegistrationNumberFilterSectionModelChangedSubscriptionToken?.Dispose();
            onRegistrationNumberFilterSectionModelChangedSubscriptionToken = null;
        }
    }
}
