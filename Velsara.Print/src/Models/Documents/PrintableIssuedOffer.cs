/*
 * Member-less subclass of PrintableDocument; the type itself is its only distinction.
 */
namespace Velsara.Print.Models.Documents
{
    public class PrintableIssuedOffer : PrintableDocument
    {
    }
}
