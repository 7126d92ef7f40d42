/*
 * Parsing modes: source variable and function only, or those followed by an output format section.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Enums
{
    public enum VariableDefinitionTypeEnum
    {
        SourceVariableAndFunction,
        SourceVariableAndFunctionAndFormat
    }
}
