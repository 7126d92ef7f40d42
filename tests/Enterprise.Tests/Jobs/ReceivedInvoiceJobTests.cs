using System.Linq;
using Enterprise.Tests.Core;
using Pohoda.Core;
using Pohoda.Core.ViewModels.Documents.ReceivedInvoice;
using Pohoda.Droid;
using Pohoda.Droid.Views;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Jobs
{
    /// <summary>Issue 23, job 5: received invoices, from the main menu of the company opened from the login screen.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class ReceivedInvoiceJobTests
    {
        private readonly StartedProgram program;

        public ReceivedInvoiceJobTests(StartedProgram program)
        {
            this.program = program;
        }

        private Phone.Phone Phone => program.Phone;

        [Fact]
        public void AReceivedInvoiceIsCreatedWithASupplierAndItemsSavedAndListed()
        {
            program.OpenCompany();
            Phone.TapText(SharedStrings.ReceivedInvoiceTitle);
            Phone.Shown<ReceivedInvoiceListViewModel>();

            var number = OrderJobTests.CreateDocument<ReceivedInvoiceViewModel, ReceivedInvoiceActivity, ReceivedInvoiceItemActivity>(Phone, "Beta Market a.s.", "Papír A4", "10", "120",
                () =>
                {
                    // The received invoice asks for its text and the supplier's number (or a variable symbol).
                    Phone.TapText(SharedStrings.DocHeaderTitle);
                    Phone.Type(Resource.Id.DocText, "Kancelářské potřeby");
                    Phone.TapText(SharedStrings.DocDetailTitle);
                    Phone.Type(Resource.Id.supplierDocumentNumberEditText, "2024-0815");
                });

            Assert.Matches("^FP\\d{6}$", number);
            Phone.Until(() => OrderJobTests.Rows(Phone, Resource.Id.list).Any(row => row.StartsWith(number + " Beta Market a.s.")), "the received invoice listed");
        }
    }
}
