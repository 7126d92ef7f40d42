/*
 * One settings step: DateVariableBuilder applies the steps by ascending Order, performing
 * VariableOperation with Value on the date part that Variable names.
 */
using Velsara.DocumentTemplateVariables.VariableDefinition.Enums;

namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class VariableDefinitionSourceValueSettings
    {
        #region Properties

        public int Order { get; set; }
        public int Value { get; set; }
        public string Variable { get; set; }
        public VariableOperationEnum VariableOperation { get; set; }

        #endregion Properties
    }
}
