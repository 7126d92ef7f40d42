using System;
using System.Linq;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Sql
{
    [IocRegisterIncludingInterfacesAsMultiInstance]
    public class SqlStringEscapeService
    {
        //Allowed chars! Not all chars are allowed in sql, this is just list of some allowed chars.
        private static readonly char[] PossibleEscapeChars = { '-', '_', ';', ':', '<', '>', '?', '[', ']', '{', '}', '@', '&', '$', '*' };
        public (string sqlString, string cnt) EscapePercentChar(string text)
        {
            //Find char which doesn't exists in search text
            char charToEscape = PossibleEscapeChars.FirstOrDefault(ch => !text.Contains(ch));
            // FirstOrDefault yields '\0' when every candidate char occurs in the text, so no
            // usable escape char exists.
            if (charToEscape == default(char))
            {
                throw new ArgumentException("Unsupported char for search text.");
            }

            // Each percent gets the escape char in front, e.g. "5%" with '-' free becomes "5-%";
            // the char is returned for the ESCAPE clause.
            return (text.Replace("%", $"{charToEscape}%"), charToEscape.ToString());
        }

        /// <summary>
        /// Pass the char returned by EscapePercentChar, or matching ignores the prefixed percent
        /// signs.
        /// </summary>
        public string CreateEscapeSqlFragment(string escapeChar)
        {
            return " ESCAPE '" + escapeChar + "'";
        }
    }
}
