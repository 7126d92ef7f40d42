// Stand-in for the company data server: reading the values of the program's JSON and query strings
// as its ServiceStack client writes them (Guids with or without dashes, ISO dates, enums by name).
using System;
using System.Globalization;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CompanyServer
{
    internal static class Json
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static Guid? Guid(JsonNode node) => Guid(node is JsonValue value && value.TryGetValue(out string text) ? text : null);

        public static Guid? Guid(string text) => System.Guid.TryParse(text?.Trim('"'), out var guid) ? guid : null;

        public static string Text(JsonNode node) => node is JsonValue value && value.TryGetValue(out string text) ? text : node?.ToJsonString();

        public static decimal Number(JsonNode node) => node is JsonValue value && value.TryGetValue(out decimal number) ? number : 0m;

        /// <summary>An ISO date, or ServiceStack's "/Date(ms±zzzz)/" form.</summary>
        public static DateTimeOffset? Date(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            text = text.Trim('"');
            if (text.StartsWith("/Date(") && text.EndsWith(")/"))
            {
                var inner = text.Substring(6, text.Length - 8);
                var sign = inner.IndexOfAny(new[] { '+', '-' }, 1);
                var ms = long.Parse(sign > 0 ? inner.Substring(0, sign) : inner, CultureInfo.InvariantCulture);
                return DateTimeOffset.FromUnixTimeMilliseconds(ms);
            }
            return DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var date) ? date : null;
        }

        public static DateTimeOffset? Date(JsonNode node) => Date(Text(node));

        public static bool Is(JsonNode node, string text) => string.Equals(Text(node), text, StringComparison.OrdinalIgnoreCase);
    }
}
