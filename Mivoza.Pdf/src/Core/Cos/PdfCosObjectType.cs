/*
 * Kinds of COS object: indirect references, containers, dictionaries, arrays, primitive values,
 * streams and Null.
 */
namespace Mivoza.Pdf.Core.Cos
{
    public enum PdfCosObjectType
    {
        IndirectReference,
        CosContainer,
        Cos,
        Dictionary,
        Array,
        Number,
        String,
        Name,
        Bool,
        Stream,
        Null
    }
}
