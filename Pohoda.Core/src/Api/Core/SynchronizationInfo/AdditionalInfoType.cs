/*
 * String values for AdditionalInfoDto.Type; Info is the default that the base class returns.
 */
namespace Pohoda.Core.Api.Core.SynchronizationInfo
{
    public static class AdditionalInfoType
    {
        public const string Info = "Info";
        public const string Warning = "Warning";
        public static string Confirmation = "Confirmation";
    }
}
