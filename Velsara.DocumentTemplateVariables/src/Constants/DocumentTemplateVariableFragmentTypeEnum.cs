/*
 * Names three fragment kinds of a variable definition: Date, Settings and Format.
 */
namespace Velsara.DocumentTemplateVariables.Constants
{
    public enum DocumentTemplateVariableFragmentTypeEnum
    {
        Date,
        Settings,
        Format
    }
}
