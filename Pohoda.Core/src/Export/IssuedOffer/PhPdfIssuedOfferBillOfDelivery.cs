/*
 * Creates a bill-of-delivery PDF for an issued offer with no overrides, so order fields come from
 * the shared base.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Velsara.Pdf.Constants;
using Velsara.Pdf.Model;
using System.Collections.Generic;

namespace Pohoda.Core.Export.IssuedOffer
{
    /// <summary>
    /// Fully qualified because inside the Pohoda.Core.Export.IssuedOffer namespace the bare name
    /// would resolve to that namespace.
    /// </summary>
    public class PhPdfIssuedOfferBillOfDelivery : PhPdfBillOfDeliveryBase<Pohoda.Core.DataModels.Documents.IssuedOffer, IssuedOfferItem>
    {
        public PhPdfIssuedOfferBillOfDelivery(Pohoda.Core.DataModels.Documents.IssuedOffer document, Company company, Dictionary<string, object> context, PdfAdditionalData pdfAdditionalData, LanguageTypeEnum language) 
            : base(document, company, context, pdfAdditionalData, language)
        {
            InitAndCreatePdf();
        }
    }
}
