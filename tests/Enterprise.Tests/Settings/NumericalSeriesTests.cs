using System.Text.RegularExpressions;
using Enterprise.Tests.Core;
using Pohoda.Droid;
using Pohoda.Droid.Views.Documents;
using Xunit;

namespace Enterprise.Tests.Settings
{
    /// <summary>The numerical series: documents numbered on the phone from the series downloaded for offline use.</summary>
    [Collection(StartedProgramCollection.Name)]
    public class NumericalSeriesTests
    {
        private readonly StartedProgram program;

        public NumericalSeriesTests(StartedProgram program)
        {
            this.program = program;
        }

        [Fact]
        public void ANewInvoiceTakesItsNumberFromTheOfflineSeries()
        {
            program.OpenCompany();

            program.Phone.Tap(Resource.Id.fab);
            program.Phone.Screen<IssuedInvoiceActivity>();

            program.Phone.Until(() => Regex.IsMatch(program.Phone.Text(Resource.Id.documentNumberTextView) ?? "", "^FV[0-9]{6}$"), "the number of the invoices' series (FV, six digits)");
            Assert.True(int.Parse(program.Phone.Text(Resource.Id.documentNumberTextView).Substring(2)) >= 3, "the series' next number (3 in the server's data)");
            program.Phone.Back();
            program.MainScreen();
        }
    }
}
