/*
 * Turns template text containing date variables into either a computed date or rewritten text.
 * Both public methods first have the injected reader parse variable definitions for the given
 * source variable names. They then pass each definition's settings section, together with a source
 * date, to the date builder. GetText also hands each resulting date to the text builder, which
 * rewrites the text. When parsing fails, GetDate returns null and GetText returns the text
 * unchanged.
 */
namespace Velsara.DocumentTemplateVariables.VariableDefinition
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Builders;
    using Common.Util;
    using Enums;
    using static DependencyInjection.StwDi;
    using Models;

    [Transient]
    public class DocumentTemplateVariableProcessor : IDocumentTemplateVariableProcessor
    {

        /// <summary>
        /// The reader supplies the parsed definitions, and the two builders compute dates and
        /// replacement text from them.
        /// </summary>
        private readonly IDocumentTemplateVariableReader variableDefinitionReader;
        private readonly IDateVariableBuilder dateVariableBuilder;
        private readonly ITextVariableBuilder textVariableBuilder;

        public DocumentTemplateVariableProcessor(
                IDocumentTemplateVariableReader variableDefinitionReader,
                IDateVariableBuilder dateVariableBuilder,
                ITextVariableBuilder textVariableBuilder)
        {
            this.variableDefinitionReader = variableDefinitionReader;
            this.dateVariableBuilder = dateVariableBuilder;
            this.textVariableBuilder = textVariableBuilder;
        }

        /// <summary>
        /// Method which will return date from variable source, for importand variable
        /// </summary>
        /// <param name="variableSourceValue">
        /// Source value for importand variable 
        /// ("datum", DateTime.Now)-> recognised in template as {d;?m?y?(datum);?dd?q?mm?yyyy?yy}
        /// </param>
        /// <returns> Date based on variable source value </returns>
        public DateTime? GetDate(
            VariableDefinitionTypeEnum variableDefinitionType,
            VariableDefinitionSourceValue<DateTime> variableSourceValue,
            string text)
        {
            // Only this one source variable name is passed to the reader as supported.
            var definitions = variableDefinitionReader.ParseVariableDefinitions(
                new List<string> { variableSourceValue.Name },
                variableDefinitionType,
                text);

            if (definitions.IsOk)
            {
                // SingleOrDefault gives a null settings section when no definition was parsed and
                // throws when more than one was. The builder then receives that section with the
                // source date.
                return GetDate(
                    definitions.Value.SingleOrDefault()?.SourceValueSettingsSection, 
                    variableSourceValue.Value);
            }

            return null;
        }

        
        /// <summary>
        /// Method which will return all variables from sourceText based on sourceDates
        /// </summary>
        /// <param name="sourceDate">
        /// Source dates for sourceText, important to calculate absolute datum 
        /// ("datum", DateTime.Now)-> recognised in template as {d;?m?y?(datum);?}
        /// </param>
        /// <param name="sourceText"> 
        /// Text from which user want compute variables 
        /// </param>
        /// <returns> Text with computed variables </returns>
        public string GetText(List<VariableDefinitionSourceValue<DateTime>> sourceDates, string sourceText)
        {
            // Parses using the full source, function and format definition type and every source
            // name. A null sourceDates throws here, from Select.
            var definitions = variableDefinitionReader.ParseVariableDefinitions(
                sourceDates.Select(i => i.Name).ToList(),
                VariableDefinitionTypeEnum.SourceVariableAndFunctionAndFormat,
                sourceText);

            if (definitions.IsOk)
            {
                // Definitions are applied from highest Order to lowest. Each builder call receives
                // the text as already rewritten by the previous calls.
                foreach (var variableDefinition in definitions.Value.OrderByDescending(i => i.Order))
                {
                    sourceText = GetText(
                            variableDefinition,
                            GetDate(
                                variableDefinition.SourceValueSettingsSection,
                                GetSourceDateBySourceVariable(sourceDates, variableDefinition)),
                            sourceText);
                }
            }

            return sourceText;
        }

        private string GetText(
            DocumentTemplateVariableDefinition variableDefinition, 
            DateTime dateTime, 
            string sourceText)
        {
            return textVariableBuilder.BuildText(dateTime, variableDefinition, sourceText);
        }

        private DateTime GetDate(VariableDefinitionSourceValueSettingsSection variableSourceValueSettingsSection, DateTime date)
        {
            return dateVariableBuilder.BuildDate(variableSourceValueSettingsSection, date);
        }

        /// <summary>
        /// Picks the date for one definition: the default source variable's value, unless the
        /// definition names its own source section. With sources datum (default) and x, a
        /// definition without a source section gets datum's date and one naming x gets x's date.
        /// </summary>
        private DateTime GetSourceDateBySourceVariable(
            List<VariableDefinitionSourceValue<DateTime>> sourceVariables,
            DocumentTemplateVariableDefinition variableDefinition)
        {
            // These checks run once per definition. An empty list therefore throws only when the
            // text actually contains parsed definitions.
            if (sourceVariables == null || sourceVariables.Any() == false)
            {
                throw new ArgumentException("GetSourceDateBySourceVariable - Collection of source variables must contains any items.");
            }

            if (sourceVariables.Count(i => i.IsDefault == true) != 1)
            {
                throw new ArgumentException("GetSourceDateBySourceVariable - Collection of source variables must contains one default variable, because source section is optional.");
            }

            var sourceVariableName = sourceVariables.Single(i => i.IsDefault == true).Name;
            if (variableDefinition.SourceValueSection != null)
            {
                sourceVariableName = variableDefinition.SourceValueSection.VariableName;
            }

            // Single throws when the chosen name is missing from the list or appears in it more
            // than once.
            return sourceVariables.Single(i => i.Name == sourceVariableName).Value;
        }

    }
}
