/*
 * Checks the document template variable service, which fills braced placeholders in a text from a
 * document's dates. Service wires the parser, readers, processor and builders the same way for
 * each test. Dates supplies the document date as the default source, plus the due date. The tests
 * cover a full transformation, an unknown variable that makes the whole text invalid, and a tax
 * date that is read only when the definition is the whole text.
 */
using System;
using System.Collections.Generic;
using Velsara.DocumentTemplateVariables.Resources;
using Velsara.DocumentTemplateVariables.Services;
using Velsara.DocumentTemplateVariables.VariableDefinition;
using Velsara.DocumentTemplateVariables.VariableDefinition.Builders;
using Velsara.DocumentTemplateVariables.VariableDefinition.Models;
using Velsara.DocumentTemplateVariables.VariableDefinition.Sections.OutputFormat;
using Velsara.DocumentTemplateVariables.VariableDefinition.Sections.SourceVariable;
using Velsara.DocumentTemplateVariables.VariableDefinition.Sections.VariableSettings;
using Xunit;

namespace Enterprise.Tests.DocumentTemplateVariables
{
    public class DocumentTemplateVariablesServiceTests
    {
        // The service with the parts the container hands it.
        private static IDocumentTemplateVariablesService Service()
        {
            // One parser instance is shared by the variable reader and the output format reader.
            var parser = new DocumentTemplateVariableParser();
            var reader = new DocumentTemplateVariableReader(parser, new VariableDefinitionSourceVariableSectionReader(),
                new DocumentTemplateVariableSourceVariableSettingsReader(), new DocumentTemplateVariableOutputFormatReader(parser));
            var processor = new DocumentTemplateVariableProcessor(reader, new DateVariableBuilder(),
                new TextVariableBuilder(new DocumentTemplateVariableOutputFormatter()));
            return new DocumentTemplateVariablesService(processor, reader);
        }

        // The document's dates as the invoice passes them: its date is the default source.
        private static List<VariableDefinitionSourceValue<DateTime>> Dates() => new List<VariableDefinitionSourceValue<DateTime>>
        {
            new VariableDefinitionSourceValue<DateTime> { Name = DocumentTemplate.DocumentTemplateDateVariable_Date, Value = new DateTime(2024, 3, 15, 10, 30, 0), IsDefault = true },
            new VariableDefinitionSourceValue<DateTime> { Name = DocumentTemplate.DocumentTemplateDateVariable_DueDate, Value = new DateTime(2024, 4, 1) }
        };

        [Fact]
        public void GetTransformedText_FillsEachVariableFromItsSourceSettingsAndFormat()
        {
            // Trace against the expected result: {m-1} takes the default date's month 3 minus one
            // and formats it as 02 with the year. The due date's day 1 plus two days, in the
            // format {dd}.{m}., gives 03.4. Placeholders without a source name read the default
            // document date.
            var text = "Services {m-1;\"{mm}/{yyyy}\"}, {q1;\"Q{q} {yy}\"}, due {" + DocumentTemplate.DocumentTemplateDateVariable_DueDate +
                       ";d+2;\"{dd}.{m}.\"}, issued {d1}.";

            var result = Service().GetTransformedText(Dates(), text);

            Assert.Equal("Services 02/2024, Q1 24, due 03.4., issued 1. 3. 2024.", result);
        }

        [Fact]
        public void UnknownVariable_MakesTheTextInvalidAndLeavesItUnchanged()
        {
            var service = Service();
            // {price} is not a known variable, so the whole text is refused and returned as given,
            // including the valid {m-1} part.
            var text = "Services {m-1;\"{mm}\"} for {price}";

            Assert.False(service.IsDocumentTemplateTextValid(text));
            Assert.Equal(text, service.GetTransformedText(Dates(), text));
        }

        [Fact]
        public void TaxDate_IsReadOnlyFromADefinitionThatIsTheWholeText()
        {
            var service = Service();
            var date = Dates()[0];

            // Worked: the default date's day 15 plus five is day 20, and the time of day from the
            // source is dropped.
            Assert.Equal(new DateTime(2024, 3, 20), service.GetDocumentTemplateTaxDate(date, "{d+5}"));
            Assert.True(service.IsDocumentTemplateTaxDateDefinitionValid("{d+5}"));
            // Any text around the braced definition, before or after it, makes the tax date null.
            Assert.Null(service.GetDocumentTemplateTaxDate(date, "tax {d+5}"));
            Assert.Null(service.GetDocumentTemplateTaxDate(date, "{d+5} tax"));
            // A definition that names the due date source is refused as a tax date definition.
            Assert.False(service.IsDocumentTemplateTaxDateDefinitionValid("{" + DocumentTemplate.DocumentTemplateDateVariable_DueDate + "}"));
        }
    }
}
