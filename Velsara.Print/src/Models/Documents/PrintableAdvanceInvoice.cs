/*
 * Adds no members; only its type sets it apart from PrintableDocumentWithLiquidations.
 */
namespace Velsara.Print.Models.Documents
{
    public class PrintableAdvanceInvoice : PrintableDocumentWithLiquidations
    {
    }
}
