/*
 * Web URL kinds; only the agreements page is defined.
 */
namespace Pohoda.Core.Providers.Enums
{
    public enum WebUrlTypeEnum
    {
        Agreements
    }
}
