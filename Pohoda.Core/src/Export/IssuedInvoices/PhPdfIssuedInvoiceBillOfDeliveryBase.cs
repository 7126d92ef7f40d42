/*
 * Builds a bill-of-delivery PDF from an issued invoice. It supplies the order number and order
 * date from the invoice to the generic base and starts PDF creation in the constructor.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Liquidations;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;

namespace Pohoda.Core.Export.IssuedInvoices

{
	public class PhPdfIssuedInvoiceBillOfDeliveryBase<TDocument, TDocumentItem, TLiquidation> : PhPdfBillOfDeliveryBase<TDocument, TDocumentItem>
		where TDocument : IssuedInvoiceBase<TDocumentItem, TLiquidation>, new()
		where TDocumentItem : IssuedInvoiceItemBase, new()
		where TLiquidation : IssuedInvoiceLiquidationBase, new()
	{
		private readonly TDocument issuedInvoice;

		/* Číslo objednávky */
		public override string CisloObjednavky => issuedInvoice.NumberOrder ?? string.Empty;

		/* Datum objednávky */
		public override string DenObjednavky => issuedInvoice.DateOrder != null ? issuedInvoice.DateOrder.Value.ToString("dd.MM.yyyy") : "";

		public PhPdfIssuedInvoiceBillOfDeliveryBase(TDocument document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language)
			: base(document, company, context, pdfAdditionalData, language)
		{
			// The invoice must be stored before InitAndCreatePdf runs, because the overrides above
			// read this field and would find it null if they were called during creation.
			issuedInvoice = document;
			InitAndCreatePdf();
		}
	}
}
