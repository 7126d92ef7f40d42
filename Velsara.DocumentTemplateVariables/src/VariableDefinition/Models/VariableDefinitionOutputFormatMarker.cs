namespace Velsara.DocumentTemplateVariables.VariableDefinition.Models
{
    /// <summary>
    /// One format token in an output format, with its place in the format text (EndIndex
    /// inclusive).
    /// </summary>
    public class VariableDefinitionOutputFormatMarker
    {
        #region Properties

        public int Order { get; set; }
        public string Variable { get; set; }
        public int StartIndex { get; set; }
        public int EndIndex { get; set; }

        #endregion Properties
    }
}
