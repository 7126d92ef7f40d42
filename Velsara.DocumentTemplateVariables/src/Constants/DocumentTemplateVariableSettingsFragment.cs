/*
 * Date part letters that DateVariableBuilder switches on to pick which part a Set, Add or Subtract
 * step changes.
 */
namespace Velsara.DocumentTemplateVariables.Constants
{
    public class DocumentTemplateVariableSettingsFragment
    {
        public const string Day = "d";
        public const string Month = "m";
        public const string Quarter = "q";
        public const string Year = "y";
    }
}
