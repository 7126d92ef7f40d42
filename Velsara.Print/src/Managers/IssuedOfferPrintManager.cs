/*
 * Prints issued offers entirely through DocumentPrintManager's default sections, supplying only
 * the document type.
 */
using Velsara.Print.Models.Documents;
using Velsara.Print.TextFormatting.Tables;

namespace Velsara.Print.Managers
{
    public class IssuedOfferPrintManager : DocumentPrintManager<PrintableIssuedOffer>
    {
        public IssuedOfferPrintManager(PrintableTablePrintDataGenerator dataGenerator) : base(dataGenerator)
        {
        }
    }
}
