/*
 * Keeps the delivery address's country selection in step with the parent address. Setting
 * SelectedCountry writes the code into Parent.Data.DeliveryAddress and refreshes ZipFormat. The
 * parent calls HandleParentChange when its data object changes, and changes to data properties are
 * ignored.
 */
using System.Collections.Generic;
using MvvmCross.ViewModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public class DocumentDeliveryAddressDetailChildViewModel : ChildViewModelBase<DocumentAddressViewModel>
    {
        private CountryComboItem selectedCountry;

        /// <summary>
        /// True only when a country other than CZ and SK is selected, which is the same rule the
        /// parent applies to the main address.
        /// </summary>
        public bool ZipFormat => SelectedCountry != null &&
                                 !SelectedCountry.HasCountryCode("CZ") &&
                                 !SelectedCountry.HasCountryCode("SK");

        public List<CountryComboItem> Countries => App.Session.Countries;

        public CountryComboItem SelectedCountry
        {
            get => selectedCountry;
            set
            {
                selectedCountry = value;
                if (selectedCountry != null)
                {
                    Parent.Data.DeliveryAddress.Country = selectedCountry.Country.Code;
                }

                // ZipFormat is raised here, on the child; this setter does not notify the parent.
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(ZipFormat));
            }
        }

        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            // Every parent data change selects the stored delivery country, or the application's own state
            // when none was stored before.
            var storedCountry = Parent.Data.DeliveryAddress?.Country;
            SelectedCountry = App.Session.Countries.FindByCode(string.IsNullOrEmpty(storedCountry) ? SharedStrings.StateShortcut : storedCountry);
        }

        /// <summary>
        /// Edits to parent properties need no action from this child.
        /// </summary>
        public override void HandleDataChange(ParentDataChanged message)
        {
        }
    }
}
