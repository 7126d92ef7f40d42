/*
 * A named source value, such as a date, with a flag marking it as the default.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    public class VariableDefinitionSourceValue<T>
    {
        #region Properties

        public string Name { get; set; }
        public T Value { get; set; }
        public bool IsDefault { get; set; }

        #endregion Properties
    }
}
