using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pohoda.Core.Util
{
    public static class SqlUtils
    {
        /// <summary>
        /// Vytvoří SQL úsek, do kterého se použije parametr column a vrátí se SQL úsek který je schopen převést DateTime hodnotu sloupce na hodnotu typu long (Ticks).
        /// </summary>
        public static string CreateDateToTicksSql(string column)
        {
            const string sqlDateTimeToLongFormat =
                @"((strftime('%Y', {0})-1) * 365 + (strftime('%Y', {0})-1) / 4 - (strftime('%Y', {0})-1) / 100 + (strftime('%Y', {0})-1) / 400 + strftime('%j', {0}) - 1) * 864000000000 + (strftime('%H', {0}) * 3600 + strftime('%M', {0}) * 60 + strftime('%S', {0})) * 10000000 + substr(rtrim(substr({0}, 21), 'Z') || '0000000', 1, 7)";
            return String.Format(sqlDateTimeToLongFormat, column);
        }
    }
}
