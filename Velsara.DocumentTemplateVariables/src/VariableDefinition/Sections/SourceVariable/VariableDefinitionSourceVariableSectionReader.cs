/*
 * Accepts a source variable fragment only when it exactly and case-sensitively equals one of the
 * supported names, and returns that name as the section's VariableName.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition.Sections.SourceVariable
{
    using System.Collections.Generic;
    using System.Linq;

    using Common.Util;
    using static DependencyInjection.StwDi;
    using Models;

    [Transient]
    public class VariableDefinitionSourceVariableSectionReader : IVariableDefinitionSourceVariableSectionReader
    {
        public CommonOperationResult<VariableDefinitionSourceValueSection> Read(List<string> supportedVariables, string variableFragment)
        {
            var result = new CommonOperationResult<VariableDefinitionSourceValueSection>();

            // With no match the result is returned as newly constructed, without IsOk or Value
            // being set. A null supportedVariables list throws from Any.
            if (supportedVariables.Any(i => i == variableFragment))
            {
                result.IsOk = true;
                result.Value = new VariableDefinitionSourceValueSection
                {
                    VariableName = variableFragment
                };
            }

            return result;
        }
    }
}
