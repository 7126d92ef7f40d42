/*
 * Prints an invoice bill of delivery with the same manager setup as the receipts and decodes the
 * bytes as code page 852. It checks that an item liquidating an advance invoice is left out even
 * when it is the only item, while the document number still prints.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Velsara.Common.Constants.Enums;
using Velsara.Print.Managers;
using Velsara.Print.Models;
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;
using Velsara.Print.Utils;
using Xunit;

namespace Enterprise.Tests.Print
{
    public class BillOfDeliveryPrintTests
    {
        [Fact]
        public void BillOfDelivery_WhoseOnlyItemIsAnAdvanceDeduction_PrintsWithoutItemLines()
        {
            var manager = new InvoiceBillOfDeliveryPrintManager(new PrintableTablePrintDataGenerator());
            manager.Init(CultureInfo.CurrentCulture, StwApplicationLocaleEnum.Czech);
            PrintHelper.InitializePrintManager(manager, new PrinterSettings { NumberOfCharsPrintedOnRow = 32 }, new StringEncoder());
            var document = new PrintableInvoiceBillOfDelivery
            {
                DocumentNumber = "FV0001",
                Date = new DateTimeOffset(2024, 3, 5, 14, 7, 0, TimeSpan.Zero),
                Company = new PrintableCompany { Name = "Kavárna" }
            };
            // The item is marked both as shown and as an advance liquidation, so its absence shows
            // that the liquidation flag decides.
            document.Items.Add(new PrintableDocumentItem { Text = "Odpočet zálohy", Quantity = 1, UnitOfMeasurement = "ks", IsLiquidationFromAdvanceInvoice = true, ShowItem = true });

            var text = Encoding.GetEncoding("ibm852").GetString(manager.GetPrintableData(document).ToArray());

            Assert.Contains("FV0001", text);
            Assert.DoesNotContain("Odpočet zálohy", text);
        }
    }
}
