/*
 * Checks how importing FDF data changes a field's flag properties. In these tests /SetFf only
 * turns properties on and /ClrFf only turns them off, each leaving other flags as they were.
 * ImportFdf puts the field in a new document and imports one FDF entry for it, so a test can
 * import into the same field several times and check it after each import.
 */
using System.IO;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Forms;
using Xunit;

namespace Enterprise.Tests.MivozaPdf
{
    public class PdfFormImportDataTests
    {
        // Imports FDF data holding the field with the given entries, e.g. "/SetFf 524288".
        private static void ImportFdf(PdfField field, string fieldEntries)
        {
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add().Fields.Add(field);
            string fdf = "%FDF-1.2\n1 0 obj\n<< /FDF << /Fields [ << /T (" + field.Name + ") /V (a) " + fieldEntries + " >> ] >> >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";
            document.Form.ImportData(new MemoryStream(Encoding.ASCII.GetBytes(fdf)), PdfFormDataFormat.FDF);
        }

        [Fact]
        public void ListBoxClearFlagsTurnOffOnlyTheirOwnBits()
        {
            PdfListBoxField field = new PdfListBoxField("clear");
            field.Items.Add(new PdfListItem("A", "a"));
            field.Sort = true;
            field.CommitOnSelectionChange = true;
            // The first clear turns CommitOnSelectionChange off but leaves Sort on; the second
            // turns Sort off, and CommitOnSelectionChange stays off.
            ImportFdf(field, "/ClrFf 67108864");
            Assert.True(field.Sort);
            Assert.False(field.CommitOnSelectionChange);
            ImportFdf(field, "/ClrFf 524288");
            Assert.False(field.Sort);
            Assert.False(field.CommitOnSelectionChange);
        }

        [Fact]
        public void TextBoxClearFlagsKeepWhatSetFlagsTurnedOn()
        {
            PdfTextBoxField field = new PdfTextBoxField("text");
            // A set and a clear in one entry. Multiline comes on and stays on after the clear,
            // Password stays off, and the other asserted flags keep their values.
            ImportFdf(field, "/SetFf 4096 /ClrFf 8192");
            Assert.True(field.Multiline);
            Assert.False(field.Password);
            Assert.False(field.ReadOnly);
            Assert.False(field.Required);
            Assert.True(field.Export);

            PdfRadioButtonField radioButton = new PdfRadioButtonField("radio");
            // The same clear value on a radio button must leave NoToggleToOff reading false.
            ImportFdf(radioButton, "/ClrFf 8192");
            Assert.False(radioButton.NoToggleToOff);
        }

        [Fact]
        public void ComboBoxClearFlagsTurnOffOnlyTheirOwnBits()
        {
            PdfComboBoxField field = new PdfComboBoxField("clear");
            field.Items.Add(new PdfListItem("A", "a"));
            field.Editable = true;
            field.Sort = true;
            ImportFdf(field, "/ClrFf 524288");
            Assert.True(field.Editable);
            Assert.False(field.Sort);
            Assert.True(field.EnableSpellCheck);
            Assert.False(field.CommitOnSelectionChange);
        }

        [Fact]
        public void SetFlagsLeaveTheFlagsTheyDoNotHold()
        {
            PdfListBoxField listBox = new PdfListBoxField("list");
            listBox.Items.Add(new PdfListItem("A", "a"));
            // Setting this value must not turn CommitOnSelectionChange on; the repeat with it
            // already on shows that a set also leaves an on flag alone.
            ImportFdf(listBox, "/SetFf 524288");
            Assert.False(listBox.CommitOnSelectionChange);
            listBox.CommitOnSelectionChange = true;
            ImportFdf(listBox, "/SetFf 524288");
            Assert.True(listBox.Sort);
            Assert.True(listBox.CommitOnSelectionChange);

            PdfComboBoxField comboBox = new PdfComboBoxField("combo");
            comboBox.Items.Add(new PdfListItem("A", "a"));
            comboBox.Editable = true;
            ImportFdf(comboBox, "/SetFf 524288");
            Assert.True(comboBox.Sort);
            Assert.True(comboBox.Editable);
            Assert.False(comboBox.CommitOnSelectionChange);

            PdfTextBoxField textBox = new PdfTextBoxField("text");
            textBox.Comb = true;
            // With Comb already on, the set leaves Comb on, and SpellCheck reads false afterwards.
            ImportFdf(textBox, "/SetFf 4194304");
            Assert.False(textBox.SpellCheck);
            Assert.True(textBox.Comb);
        }
    }
}
