/*
 * Lists the variants a licence can take, including None.
 */
namespace Pohoda.Core.Licencing.Enums
{
    public enum MphVariantType
    {
        None,
        Basic,
        Pro,
        Mic
    }
}
