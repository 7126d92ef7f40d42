/*
 * Enumerates the two e-mail address kinds the code distinguishes.
 */
namespace Pohoda.Core.Providers.Enums
{
    public enum VelsaraEmailTypeEnum
    {
        Mpohoda,
        Hotline
    }
}
