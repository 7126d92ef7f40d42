/*
 * Attaches a sub-command string to enum fields; EnumExtensions.GetEkasaCommand reads it back by
 * reflection.
 */
using System;

namespace Velsara.eKasa.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    internal class EkasaCommandAttribute : Attribute
    {
        public EkasaCommandAttribute(string subCommand)
        {
            SubCommand = subCommand;
        }

        public string SubCommand { get; set; }
    }
}
