/*
 * Builds a document address view model directly, as a document header would, with a Czech main
 * address and a Slovak delivery address. It initializes the view model as if its view had been
 * created, then checks that both Data and the delivery child's selected country still say SK.
 */
using System.Threading.Tasks;
using Pohoda.Core.DataTypes;
using Pohoda.Core.ViewModels.DocumentAddresses;
using Pohoda.Core.ViewModels.Messaging;
using Xunit;

namespace Enterprise.Tests.Core.ViewModels
{
    [Collection(StartedProgramCollection.Name)]
    public class DocumentAddressViewModelTests
    {
        /// <summary>
        /// The fixture parameter is unused; taking it only makes the program start first.
        /// </summary>
        public DocumentAddressViewModelTests(StartedProgram program) { } // the company open: its countries (CZ, SK, …) loaded

        [Fact]
        public async Task ADocumentsAddressOpenedForEditing_KeepsTheCountryOfItsDeliveryAddress()
        {
            var address = new DocumentAddressViewModel(); // as the document's header opens it (EditDocumentAddressCommand)
            address.Prepare(new DocumentAddressInitParameters
            {
                DocumentAddress = new DocumentAddress { Name = "Jan Novák", Country = "CZ", DeliveryAddress = new DocumentDeliveryAddress { Name = "Sklad Bratislava", Country = "SK" } },
                IsDeliveryAddressTabVisible = true,
            });
            try
            {
                address.HandleDataInitializationAfterViewIsCreated();
                // Data appears asynchronously; if it is still null after about 5 seconds, the next
                // assert throws.
                for (var wait = 0; address.Data == null && wait < 250; wait++)
                    await Task.Delay(20);

                Assert.Equal("SK", address.Data.DeliveryAddress.Country);
                // With ?., a missing selection gives null and fails the assert instead of
                // throwing.
                Assert.Equal("SK", address.DocumentDeliveryAddressDetailChildViewModel.SelectedCountry?.Country.Code);
            }
            finally
            {
                // In finally, so the view model is torn down even when an assert fails.
                address.ViewDestroy();
            }
        }
    }
}
