/*
 * Reads the sub-command text that EkasaCommandAttribute attaches to an item type; FITEMH appends
 * that text to its command name.
 */
using Velsara.eKasa.Attributes;
using Velsara.eKasa.DataModels.Enums;
using Velsara.eKasa.PrintCommands;
using System;
using System.Linq;
using System.Reflection;

namespace Velsara.eKasa.Extensions
{
    internal static class EnumExtensions
    {
        /// <summary>
        /// Gets the EkasaCommand attribute value.
        /// </summary>
        public static string GetEkasaCommand(this EkasaDocumentItemTypeEnum enumValue)
        {
            var type = enumValue.GetType();
            // An undefined value, such as 0 for this enum, gives a null name, so GetMember throws
            // before the count check is reached.
            var name = type.GetEnumName(enumValue);
            var members = type.GetMember(name);

            if (members.Count() != 1)
            {
                throw new Exception(string.Format(
                    "Enum type '{0}' must have exactly one value of '{1}'", type.Name, enumValue.ToString()));
            }

            var attribute = members.First().GetCustomAttribute<EkasaCommandAttribute>();
            // For example, Discount resolves to Z; a member without the attribute gives an empty
            // string, never null.
            return attribute?.SubCommand ?? string.Empty;
        }
    }
}
