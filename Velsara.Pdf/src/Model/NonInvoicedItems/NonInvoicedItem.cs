/*
 * One printed item row: code, text, unit, and the quantity and delivered amount, both
 * non-nullable.
 */
namespace Velsara.Pdf.Model.NonInvoicedItems
{
    public class NonInvoicedItem
    {
        public string Code { get; set; }

        public string Text { get; set; }

        public decimal Quantity { get; set; }

        public decimal Delivered { get; set; }

        public string Unit { get; set; }
    }
}
