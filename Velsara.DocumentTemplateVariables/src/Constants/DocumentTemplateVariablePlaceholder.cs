/*
 * Single characters that delimit and separate the parts of variable syntax in template text,
 * including braces, quote, separators and sign characters.
 */
namespace Velsara.DocumentTemplateVariables.Constants
{
    public class DocumentTemplateVariablePlaceholder
    {
        public const char Comma = ',';
        public const char OpeningBrace = '{';
        public const char ClosingBrace = '}';
        public const char Minus = '-';
        public const char Plus = '+';
        public const char Quote = '"';
        public const char Semicolon = ';';
    }
}
