/*
 * Binds the base address-detail tab to the document address editor and replaces only its country
 * sync, so a stored country is selected as is and a missing one falls back to the application's
 * own state.
 */
using Pohoda.Core.DataTypes;
using Pohoda.Core.Extensions;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.DocumentAddresses
{
    public class DocumentAddressDetailChildViewModel : AddressDetailChildViewModelBase<DocumentAddressViewModel, DocumentAddress>
    {
        /// <summary>
        /// A new address without a country defaults to the application's own state.
        /// </summary>
        public override void HandleParentChange(ParentDataObjectChanged message)
        {
            if (Parent.Data?.Country is null)
            {
                SelectedCountry = App.Session.Countries.FindByCode(SharedStrings.StateShortcut);
            }
            else
            {
                // An empty but non-null code is passed on as stored, unlike the delivery tab,
                // which also falls back for empty codes.
                SelectedCountry = App.Session.Countries.FindByCode(Parent.Data.Country);
            }
        }
    }
}
