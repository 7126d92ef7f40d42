/*
 * Supported app locales with fixed values; Czech is 0 and therefore the default.
 */
namespace Pohoda.Core.Constants
{
    public enum ApplicationLocaleEnum
    {
        Czech = 0,
        Slovak = 1
    }
}
