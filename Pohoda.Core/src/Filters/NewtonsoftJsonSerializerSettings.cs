/*
 * Shared Json.NET settings that write type names only where the runtime type differs from the
 * declared one, and omit null-valued members.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Pohoda.Core.Filters
{
    public static class NewtonsoftJsonSerializerSettings
    {
        public static JsonSerializerSettings Settings = new JsonSerializerSettings()
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ContractResolver = new DefaultContractResolver(),
            NullValueHandling = NullValueHandling.Ignore
        };
    }
}
