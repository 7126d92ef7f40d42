/*
 * Phone number kinds; only customer support is defined.
 */
namespace Pohoda.Core.Providers.Enums
{
    public enum PhoneNumberTypeEnum
    {
        CustomerSupport
    }
}
