/*
 * Data Matrix encodation modes; Auto is explicitly 0, the rest follow as 1 to 4.
 */
namespace Mivoza.Pdf.Graphics
{
    public enum DataMatrixEncoding 
    {
        Auto = 0, 
        ASCII, 
        Base256, 
        Numeric,
        Unknown
    }
}
