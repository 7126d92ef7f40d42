/*
 * Checks that the phone's synchronization mirrors changes made to sale vouchers on the server.
 * With the voucher list open, a second client writes a voucher straight to the server's API. The
 * test confirms the voucher is not yet listed, synchronizes and waits for it to appear. It then
 * deletes the voucher through the same client and waits for it to leave the list. The class gets
 * the started program from the shared collection fixture, so it runs against the same program
 * instance as the rest of that collection.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.SaleVoucher;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Fragments.Documents.SaleVoucher;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>The program's synchronization with the server, from the main menu.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class SynchronizationJobTests
    {
        private readonly StartedProgram program;

        public SynchronizationJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void ADocumentAddedOnTheServerComesDownAndOneDeletedThereGoesAwayAtTheNextSynchronization()
        {
            OrderJobTests.OpenList<SaleVoucherListViewModel>(program, SharedStrings.InvoicePRList);
            // This client is separate from the phone and talks to the program's server and company
            // directly, so its changes can reach the phone only through synchronization.
            var server = new SalesScreens.OtherClient(program.Server.ApiUrl, StartedProgram.Company);
            // One guid names the voucher, becomes the item's MasterGuid and the payment's
            // SaleVoucherGuid, and later addresses the DELETE.
            var guid = Guid.NewGuid();
            server.Send(HttpMethod.Put, "salevoucher", JsonNode.Parse("{\"Guid\":\"" + guid + "\",\"DocumentNumber\":\"PR-OTHER\",\"Date\":\"" + DateTime.Today.ToString("s")
                + "\",\"SaleVoucherType\":\"SaleVoucher\",\"CurrencyGuid\":\"1bf19315-ed5e-588b-9b40-9f9a9bc7896d\",\"Price\":100,\"TotalPriceWithVAT\":100,"
                + "\"Items\":[{\"Guid\":\"" + Guid.NewGuid() + "\",\"MasterGuid\":\"" + guid + "\",\"Order\":1,\"Text\":\"Servis\",\"Quantity\":1,\"UnitPrice\":100,\"Price\":100,\"RateVAT\":0}],"
                + "\"SaleVoucherPayments\":[{\"Guid\":\"" + Guid.NewGuid() + "\",\"SaleVoucherGuid\":\"" + guid + "\",\"PaymentTypeGuid\":\"1f4e537a-2c33-52e6-b11b-24c66a7f4d35\",\"Name\":\"Hotově\",\"ReceivedAmount\":100,\"ReceivedAmountInHomeCurrency\":100}]}"));
            // This is checked before synchronizing, so the voucher appearing later can only come
            // from the synchronization.
            Assert.DoesNotContain("PR-OTHER", Phone.ListedNumbers<SaleVoucherListFragment>());

            Phone.Synchronize();
            Phone.Until(() => Phone.ListedNumbers<SaleVoucherListFragment>().Contains("PR-OTHER"), "the voucher added on the server listed");

            // The delete uses the same guid, so the second synchronization must remove the row
            // that the first one brought down.
            server.Send(HttpMethod.Delete, "salevoucher/" + guid);
            Phone.Synchronize();
            Phone.Until(() => !Phone.ListedNumbers<SaleVoucherListFragment>().Contains("PR-OTHER"), "the voucher deleted on the server gone from the list");
        }
    }
}
