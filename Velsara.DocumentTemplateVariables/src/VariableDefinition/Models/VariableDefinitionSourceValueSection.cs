/*
 * Parsed source section of a definition, holding only the referenced variable name.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class VariableDefinitionSourceValueSection
    {
        #region Properties

        public string VariableName { get; set; }

        #endregion Properties
    }
}
