/*
 * Four kinds of web page URL, from FAQ to ServiceBox.
 */
namespace Pohoda.Core.Providers.Enums
{
    public enum VelsaraUrlTypeEnum
    {
        Faq,
        Home,
        ProcessingContract,
        ServiceBox
    }
}
