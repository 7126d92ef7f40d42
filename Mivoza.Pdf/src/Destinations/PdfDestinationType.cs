/*
 * How a destination names its target; PageDestination is 0, the default.
 */
namespace Mivoza.Pdf.Destinations
{
    public enum PdfDestinationType
    {
        PageDestination,
        PageNumberDestination,
        NamedDestination,
    }
}
