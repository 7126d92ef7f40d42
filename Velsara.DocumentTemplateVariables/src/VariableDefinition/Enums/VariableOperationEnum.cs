/*
 * How a settings step changes a date part: replace it, or shift it forward or back.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Enums
{
    public enum VariableOperationEnum
    {
        Set,
        Add,
        Subtract
    }
}
