/*
 * Form field kinds; Unknown is last, so the default is TextBox.
 */
namespace Mivoza.Pdf.Forms
{
    public enum PdfFieldType
    {
        TextBox,
        PushButton,
        CheckBox,
        RadioButton,
        ComboBox,
        ListBox,
        Signature,
        Unknown
    }
}
