/*
 * Builds an invoice's bill-of-delivery PDF on the shared base, adding the invoice's order number
 * and order date. A missing number or date becomes an empty string, and the date is formatted as
 * day.month.year, for example 05.03.2024.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;

namespace Pohoda.Core.Export.Invoices;

/// <summary>
/// PhPdfInvoiceBillOfDelivery.
/// </summary>
public class PhPdfInvoiceBillOfDelivery : PhPdfBillOfDeliveryBase<Invoice, InvoiceItem>
{
    /// <summary>
    /// Typed reference read by the order-number and order-date overrides.
    /// </summary>
    private readonly Invoice invoice;

    /// <summary>
    /// Cislo objednavky.
    /// </summary>
    public override string CisloObjednavky => invoice.NumberOrder ?? string.Empty;

    /// <summary>
    /// Den objednavky.
    /// </summary>
    public override string DenObjednavky => invoice.DateOrder?.ToString("dd.MM.yyyy") ?? "";

    public PhPdfInvoiceBillOfDelivery
    (
        Invoice invoice,
        Company company,
        Dictionary<string, object> context,
        PdfAdditionalData pdfAdditionalData,
        LanguageTypeEnum language
    ) : base(
        invoice,
        company,
        context,
        pdfAdditionalData,
        language)
    {
        this.invoice = invoice;
        // Called last, so the invoice field is already assigned if the properties are read while
        // the PDF is built.
        InitAndCreatePdf();
    }
}
