/*
 * A variable found in template text, holding its definition text and its start and end positions.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class DocumentTemplateVariable
    {
        #region Properties

        public string DefinitionSourceText { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        #endregion Properties
    }
}
