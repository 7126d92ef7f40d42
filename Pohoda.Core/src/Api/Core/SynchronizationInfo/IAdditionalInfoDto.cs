/*
 * Shape of an extra info record: a code, a message, a free-form Data payload and a read-only Type
 * string.
 */
namespace Pohoda.Core.Api.Core.SynchronizationInfo
{
    public interface IAdditionalInfoDto
    {
        object Data { get; set; }

        string Code { get; set; }

        string Message { get; set; }

        string Type { get; }
    }
}
