/*
 * Turns flat item rows, one row per document item, into a tree of business partners, their
 * documents and each document's items for the non-invoiced items report. Rows are grouped first by
 * document number together with partner, then those groups are grouped by partner. A document
 * number that appears under two partners therefore becomes two separate documents.
 */
using Velsara.Pdf.Model.NonInvoicedItems;
using System.Collections.Generic;
using System.Linq;

namespace Velsara.Pdf.Managers
{
    public class PdfNonInvoicedItemsUtils
    {
        public static List<NonInvoicedDocumentsOfBusinessPartner> GetNonInvoicedDocumentsOfBusinessPartners(List<DataForPdfNonInvoicedItems> documents)
        {
            // Null or empty input returns null, not an empty list, so callers must handle null.
            if (documents == null || !documents.Any())
            {
                return null;
            }
            // The partner guid stays in the first key so that the outer grouping can read it; rows
            // with a null guid form one shared partner group.
            var docsOfBusinessPartners = documents
                .GroupBy(i => new { i.DocumentNumber, i.BusinessPartnerGuid })
                .ToList()
                .GroupBy(y => y.Key.BusinessPartnerGuid);

            var nonInvDocumentsOfBusinessPartners = new List<NonInvoicedDocumentsOfBusinessPartner>();

            foreach (var item in docsOfBusinessPartners)
            {
                var nonInvDocument = new NonInvoicedDocumentsOfBusinessPartner();
                // Partner name, issue date and document text come from the first row of each
                // group, and differing values on later rows are ignored.
                nonInvDocument.BusinessPartnerName = item.First().Select(i => i.BusinessPartnerName).First();
                foreach (var document in item)
                {
                    var nonInvDocumentRow = new NonInvoicedDocument
                    {
                        DocumentNumber = document.Key.DocumentNumber,
                        IssueDate = document.Select(i => i.DocumentIssueDate).First(),
                        Text = document.Select(i => i.DocumentText).First()
                    };

                    foreach (var docItem in document)
                    {
                        // A missing quantity or delivered amount becomes 0.
                        var nonInvoicedItem = new NonInvoicedItem
                        {
                            Code = docItem.DocumentItemCode,
                            Text = docItem.DocumentItemText,
                            Quantity = docItem.DocumentItemQuantity ?? 0,
                            Unit = docItem.DocumentItemUnit,
                            Delivered = docItem.DocumentItemDeliveredToInvoice ?? 0
                        };

                        nonInvDocumentRow.NonInvoicedItems.Add(nonInvoicedItem);
                    }
                    nonInvDocument.NonInvoicedDocuments.Add(nonInvDocumentRow);
                }
                nonInvDocumentsOfBusinessPartners.Add(nonInvDocument);
            }
            // Sorted by partner name with the default string comparer, so null names come first.
            return nonInvDocumentsOfBusinessPartners.OrderBy(d => d.BusinessPartnerName).ToList();
        }

    }
}
