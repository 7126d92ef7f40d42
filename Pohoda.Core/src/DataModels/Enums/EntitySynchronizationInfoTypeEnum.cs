/*
 * Synchronization result level, from None through Ok and Warning to Error.
 */
namespace Pohoda.Core.DataModels.Enums
{
    public enum EntitySynchronizationInfoTypeEnum
    {
        None = 0,
        Ok = 1,
        Warning = 2,
        Error = 3
    }
}
