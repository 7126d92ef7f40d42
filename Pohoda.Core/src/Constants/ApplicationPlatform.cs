/*
 * The platform the app runs on; Unknown is 0, so an unset value reads as Unknown.
 */
namespace Pohoda.Core.Constants
{
    public enum ApplicationPlatform
    {
        Unknown = 0,
        Android = 1,
        Ios = 2,
        UnitTest = 3
    }
}
