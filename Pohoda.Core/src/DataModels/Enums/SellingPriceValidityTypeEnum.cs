/*
 * Price validity states; Permanent is the zero default.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum SellingPriceValidityTypeEnum
    {
        Permanent = 0,
        TimeLimited = 1,
        Suspended = 2
    }
}
