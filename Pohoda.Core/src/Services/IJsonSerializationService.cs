/*
 * JSON serialization with a settings setup call and generic conversion to and from strings.
 */
namespace Pohoda.Core.Services
{
    public interface IJsonSerializationService
    {
        void SetupSettings();

        string SerializeToString<T>(T value);

        T DeserializeFromString<T>(string json);
    }
}
