// Stand-in for the company data server's helpers that the program's screens call: concepts of new
// documents built from the documents the server holds (transfers of received orders, issued offers and
// issue slips, corrective documents, advance invoice tax documents and deductions, refunds, documents
// from a document template, cash transactions paying documents), the unfinished documents that can
// still be transferred, the unpaid documents and the advance invoices not yet deducted. A transfer
// links each new item to its source item; what the linked items take is the source's delivered quantity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace CompanyServer
{
    public sealed partial class Server
    {
        /// <summary>A source list, the field by which items of the target lists link to its items, the field that counts what they took, and its status.</summary>
        private sealed record Transfer(string Source, string Link, string[] Targets, string Done, string Status = null, bool StatusByName = false);

        private static readonly Transfer[] Transfers =
        {
            new Transfer("ReceivedOrder", "ReceivedOrderItemGuid", new[] { "IssuedInvoice", "SaleVoucher", "IssueSlip" }, "Delivered", "OrderStatus"),
            new Transfer("IssuedOffer", "IssuedOfferItemGuid", new[] { "ReceivedOrder" }, "Delivered", "OfferStatus", true),
            new Transfer("IssueSlip", "IssueSlipItemGuid", new[] { "IssuedInvoice" }, "TransferredQuantity", "IssueSlipStatus"),
            new Transfer("SaleVoucher", "RefundedDocumentItemGuid", new[] { "SaleVoucher" }, "RefundedQuantity"),
        };

        private static readonly string[] StatusNames = { "Unfinished", "PartiallyFinished", "Finished" };

        private static readonly string[] LinkFields = { "ReceivedOrderItemGuid", "IssuedOfferItemGuid", "IssueSlipItemGuid", "RefundedDocumentItemGuid", "AdvanceInvoiceGuid", "Delivered", "TransferredQuantity", "RefundedQuantity", "Transferred" };

        private static readonly string[] HeaderFields =
        {
            "BusinessPartnerGuid", "CompanyName", "Name", "Division", "Street", "ZIP", "City", "Country", "IC", "DIC", "ICDPH", "Email", "Phone", "MobilePhone", "Fax",
            "DeliveryAddressGuid", "DeliveryCompanyName", "DeliveryName", "DeliveryDivision", "DeliveryStreet", "DeliveryZIP", "DeliveryCity", "DeliveryCountry", "DeliveryPhone", "DeliveryEmail",
            "CurrencyGuid", "ExchangeRate", "ExchangeRateQuantity", "PaymentTypeGuid", "PaymentType", "BankAccountGuid", "CashRegisterGuid", "CentreGuid", "ActivityGuid",
            "Contract", "Text", "SellingPriceType", "ReverseCharge", "VatCalculationMethod", "SaleVoucherType", "InvoiceType", "RoundingDocument", "RoundingVAT",
        };

        /// <summary>The documents that a cash transaction pays: their list, their liquidations and the item field that points at them.</summary>
        private static readonly Dictionary<string, (string List, string Liquidations, string ItemLink)> Payable = new Dictionary<string, (string, string, string)>(StringComparer.OrdinalIgnoreCase)
        {
            ["IssuedInvoice"] = ("IssuedInvoice", "IssuedInvoiceLiquidation", "InvoiceGuid"),
            ["IssuedInvoiceCorrectiveTaxDocument"] = ("IssuedInvoiceCorrectiveTaxDocument", "IssuedInvoiceCorrectiveTaxDocumentLiquidation", "InvoiceGuid"),
            ["IssuedInvoiceCreditNote"] = ("IssuedInvoiceCreditNote", "IssuedInvoiceCreditNoteLiquidation", "InvoiceGuid"),
            ["IssuedInvoiceDebitNote"] = ("IssuedInvoiceDebitNote", "IssuedInvoiceDebitNoteLiquidation", "InvoiceGuid"),
            ["AdvanceInvoice"] = ("AdvanceInvoice", "AdvanceInvoiceLiquidation", "AdvanceInvoiceGuid"),
            ["ReceivedInvoice"] = ("ReceivedInvoice", "ReceivedInvoiceLiquidation", "ReceivedInvoiceGuid"),
        };

        partial void AddHelperRoutes(Dictionary<string, (Access, Func<Request, Reply>)> routes)
        {
            Reply From(Request q, string source, string parameter, string target, string transferred)
            {
                var concept = Concept(q, Find(q, source, q.Q(parameter)), Transfers.First(t => t.Source == source), transferred);
                concept["DocumentNumber"] = NextNumber(q, target);
                if (target == "IssuedInvoice")
                {
                    concept["SymVar"] = new string((Json.Text(concept["DocumentNumber"]) ?? "").Where(char.IsDigit).ToArray()); // the number's digits
                    var payment = concept["PaymentTypeGuid"] == null ? q.Company["PaymentType"].Records.Select(x => x.Data).FirstOrDefault(x => Json.Text(x["IsDefault"]) == "true") : null;
                    if (payment != null) // a source without a payment type: the company's default one
                    {
                        concept["PaymentTypeGuid"] = payment["Guid"]?.DeepClone();
                        concept["PaymentType"] = payment["GeneralPaymentTypeCode"]?.DeepClone();
                    }
                }
                if (target == "SaleVoucher")
                    concept["SaleVoucherType"] = "SaleVoucher"; // a sale, the kind of voucher that an order becomes
                return Ok(concept);
            }

            routes["GET invoice/conceptfromreceivedorder"] = (Access.Company, q => From(q, "ReceivedOrder", "SourceReceivedOrder", "IssuedInvoice", "ItemFromReceivedOrder"));
            routes["GET salevoucher/concept"] = (Access.Company, q => From(q, "ReceivedOrder", "SourceReceivedOrder", "SaleVoucher", null));
            routes["GET issueslip/concept"] = (Access.Company, q => From(q, "ReceivedOrder", "SourceReceivedOrder", "IssueSlip", null));
            routes["GET receivedorder/concept"] = (Access.Company, q => From(q, "IssuedOffer", "SourceIssuedOffer", "ReceivedOrder", null));
            routes["GET invoice/concept"] = (Access.Company, q => q.Q("SourceIssueSlip") != null
                ? From(q, "IssueSlip", "SourceIssueSlip", "IssuedInvoice", "ItemFromIssueSlip")
                : Ok(AddDeductions(q, Concept(q, Find(q, "AdvanceInvoice", q.Q("SourceAdvanceInvoice")), null, "ItemFromAdvanceInvoice"), new[] { Json.Guid(q.Q("SourceAdvanceInvoice")) })));

            routes["PUT invoice/invoicewithreceivedordersconcept"] = (Access.Company, q => AddInto(q, "Document", "ReceivedOrder", "ReceivedOrderGuids", "ReceivedOrderItemGuids", "ItemFromReceivedOrder"));
            routes["POST invoice/invoicewithreceivedordersconcept"] = routes["PUT invoice/invoicewithreceivedordersconcept"];
            routes["POST invoice/invoicewithissueslipsconcept"] = (Access.Company, q => AddInto(q, "Invoice", "IssueSlip", "IssueSlipGuids", "IssueSlipItemGuids", "ItemFromIssueSlip"));
            routes["POST salevoucher/salevoucherwithreceivedordersconcept"] = (Access.Company, q => AddInto(q, "Document", "ReceivedOrder", "ReceivedOrderGuids", "ReceivedOrderItemGuids", null));
            routes["POST issueslip/issueslipwithreceivedordersconcept"] = (Access.Company, q => AddInto(q, "Document", "ReceivedOrder", "ReceivedOrderGuids", "ReceivedOrderItemGuids", null));
            routes["POST receivedorder/receivedorderwithissuedoffersconcept"] = (Access.Company, q => AddInto(q, "Document", "IssuedOffer", "IssuedOfferGuids", "IssuedOfferItemGuids", null));

            routes["GET receivedorder/unfinishedreceivedorders"] = (Access.Company, q => Unfinished(q, "ReceivedOrder", "OrderStatus"));
            routes["GET issuedoffer/unfinishedissuedoffers"] = (Access.Company, q => Unfinished(q, "IssuedOffer", "IssuedOfferStatus"));
            routes["GET issueslip/unfinishedissueslips"] = (Access.Company, q => Unfinished(q, "IssueSlip", "IssueSlipStatus"));

            // A corrective tax document takes the items back; a credit note holds them as they are (the program refuses its negative total), as a debit note does.
            foreach (var (kind, sign) in new[] { ("IssuedInvoiceCorrectiveTaxDocument", -1m), ("IssuedInvoiceCreditNote", 1m), ("IssuedInvoiceDebitNote", 1m) })
                routes[$"GET {kind.ToLowerInvariant()}/concept"] = (Access.Company, q =>
                {
                    var concept = Concept(q, Find(q, "IssuedInvoice", q.Q("SourceIssuedInvoiceGuid")), null, "ItemFromIssuedInvoice", sign);
                    concept["CorrectedDocumentGuid"] = q.Q("SourceIssuedInvoiceGuid");
                    concept["InvoiceType"] = kind;
                    concept["DocumentNumber"] = NextNumber(q, kind);
                    concept["SymVar"] = new string((Json.Text(concept["DocumentNumber"]) ?? "").Where(char.IsDigit).ToArray()); // the number's digits, as an invoice's
                    return Ok(concept);
                });

            routes["GET salevoucher/refund/{id}"] = (Access.Company, q =>
            {
                // A refunding voucher bound to the voucher by its items, rounded as the voucher: the program opens it as
                // it comes (it does not number it) and saves it.
                var voucher = Find(q, "SaleVoucher", q.Id);
                var refund = Concept(q, voucher, Transfers.First(t => t.Source == "SaleVoucher"), null, -1);
                foreach (var field in new[] { "RoundingDocument", "RoundingVAT" })
                    refund[field] = voucher[field]?.DeepClone();
                refund["RefundDocumentType"] = "RefundingDocumentWithBinding";
                refund["DocumentNumber"] = TakeNumber(q, "SaleVoucher", q.Time.Date);
                return Ok(refund);
            });

            routes["GET advanceinvoicetaxdocument/concept"] = (Access.Company, q =>
            {
                // For what is paid of the advance invoice and no tax document covers yet.
                var advance = Find(q, "AdvanceInvoice", q.Q("Guid"));
                var guid = Json.Guid(advance["Guid"]);
                var amount = Paid(q.Company, "AdvanceInvoiceLiquidation", guid.Value) - q.Company["AdvanceInvoiceTaxDocument"].Records
                    .Where(x => Json.Guid(x.Data["AdvanceInvoiceGuid"]) == guid).Sum(x => Json.Number(x.Data["TotalPriceWithVAT"]));
                return amount > 0 ? Ok(TaxDocument(q, advance, amount)) : throw new ApiError(400, "Each payment of the advance invoice has its tax document already.");
            });
            routes["GET advanceinvoicetaxdocument/createfromcashtransaction/{id}"] = (Access.Company, q => Ok(new JsonObject
            {
                ["AdvanceInvoiceTaxDocuments"] = Array(Find(q, "CashTransaction", q.Id)["Items"].AsArray().OfType<JsonObject>()
                    .Where(i => Json.Guid(i["AdvanceInvoiceGuid"]) != null)
                    .Select(i => store.Put(q.Company["AdvanceInvoiceTaxDocument"], TaxDocument(q, Find(q, "AdvanceInvoice", Json.Text(i["AdvanceInvoiceGuid"])), Total(i)), q.Time).Data)), // made and saved by the server
                ["AdditionalInfoList"] = new JsonArray(), // no warnings
            }));
            routes["GET advanceinvoice/nonappliedadvanceinvoice"] = (Access.Company, q => Ok(Array(Matching(q, "AdvanceInvoice")
                .Where(a => Deducted(q.Company, a.Guid) < Json.Number(a.Data["TotalPriceWithVAT"])).Select(a => a.Data))));
            routes["GET invoice/advanceinvoicededuction/{id}"] = (Access.Company, q => Ok(Array(q.Company["IssuedInvoice"].Records
                .Where(x => Items(x.Data).Any(i => Json.Guid(i["AdvanceInvoiceGuid"]) == Json.Guid(q.Id))).Select(x => x.Data))));
            routes["POST invoice/advanceinvoicedeductionconcept"] = (Access.Company, q => Ok(AddDeductions(q, q.BodyObject["Invoice"].DeepClone().AsObject(),
                q.BodyObject["AdvanceInvoiceGuids"]?.AsArray().Select(g => Json.Guid(g)) ?? Enumerable.Empty<Guid?>())));

            routes["GET documenttemplate/createinvoice"] = (Access.Company, q => Ok(Array(FromTemplate(q))));
            routes["GET documenttemplate/createadvanceinvoice"] = (Access.Company, q => Ok(Array(FromTemplate(q))));

            routes["GET receiptcashtransaction/unpaiddocument"] = (Access.Company, q => Ok(Array(Unpaid(q, "IssuedInvoice", "AdvanceInvoice"))));
            routes["GET expensecashtransaction/unpaiddocument"] = (Access.Company, q => Ok(Array(Unpaid(q, "ReceivedInvoice"))));
            routes["POST receiptcashtransaction/concept/liquidation"] = (Access.Company, PayingConcept);
            routes["POST expensecashtransaction/concept/liquidation"] = (Access.Company, PayingConcept);
        }

        private static JsonObject Find(Request q, string list, string guid) =>
            (q.Company[list].Find(Json.Guid(guid) ?? Guid.Empty) ?? throw NotFound()).Data;

        /// <summary>An item's price with VAT (the program computes it from these two and does not send it).</summary>
        private static decimal Total(JsonObject item) => Json.Number(item["Price"]) + Json.Number(item["PriceVAT"]);

        private static IEnumerable<JsonObject> Items(JsonObject document) => document["Items"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();

        /// <summary>The documents of the list for the partner and currency that the request names (each when it names none).</summary>
        private static IEnumerable<Record> Matching(Request q, string list)
        {
            var partner = Json.Guid(q.Q("BusinessPartnerGuid"));
            var currency = Json.Guid(q.Q("CurrencyGuid"));
            return q.Company[list].Records.Where(x => (partner == null || Json.Guid(x.Data["BusinessPartnerGuid"]) == partner)
                && (currency == null || currency == Guid.Empty || Json.Guid(x.Data["CurrencyGuid"]) == currency));
        }

        /// <summary>What the target lists' items linked to the source item took (refunds count by their size).</summary>
        private static decimal Taken(CompanyData company, Transfer transfer, Guid item) => transfer.Targets
            .SelectMany(t => company[t].Records).SelectMany(x => Items(x.Data))
            .Where(i => Json.Guid(i[transfer.Link]) == item).Sum(i => Math.Abs(Json.Number(i["Quantity"])));

        private static decimal Remaining(CompanyData company, Transfer transfer, JsonObject item) =>
            transfer == null ? Json.Number(item["Quantity"]) : Json.Number(item["Quantity"]) - Taken(company, transfer, Json.Guid(item["Guid"]).Value);

        /// <summary>
        /// The number of a transfer's new document: the next number of the list's series valid today, past the numbers
        /// of the list's documents that the server holds (the program keeps a transferred concept's number).
        /// </summary>
        private static string NextNumber(Request q, string list)
        {
            var series = q.Company["NumericalSeries"].Records.Select(x => x.Data).FirstOrDefault(x => Json.Is(x["DocumentType"], list)
                && Json.Date(x["ValidFrom"])?.Date <= q.Time.Date && q.Time.Date <= Json.Date(x["ValidTo"])?.Date);
            if (series == null)
                return null;
            string prefix = Json.Text(series["PrefixNumber"]) ?? "", suffix = Json.Text(series["SuffixNumber"]) ?? "";
            var used = q.Company[list].Records.Select(x => Json.Text(x.Data["DocumentNumber"]) ?? "")
                .Where(n => n.StartsWith(prefix) && n.EndsWith(suffix) && n.Length > prefix.Length + suffix.Length)
                .Select(n => long.TryParse(n.Substring(prefix.Length, n.Length - prefix.Length - suffix.Length), out var order) ? order : 0);
            var next = Math.Max((long)Json.Number(series["DocumentNumberOrder"]), used.DefaultIfEmpty(0).Max() + 1);
            return prefix + next.ToString(Json.Text(series["DocumentNumberOrderFormat"]) ?? "0") + suffix;
        }

        /// <summary>A new document with the source's partner, currency and payment, dated today.</summary>
        private static JsonObject NewDocument(Request q, JsonObject source)
        {
            var document = new JsonObject
            {
                ["Guid"] = Guid.NewGuid().ToString(),
                ["Date"] = q.Time.Date.ToString("s"),
                ["CreatedDate"] = q.Time,
                ["Items"] = new JsonArray(),
            };
            foreach (var field in HeaderFields.Where(f => source[f] != null))
                document[field] = source[field].DeepClone();
            return document;
        }

        /// <summary>A concept from the source: its items that are left to transfer, linked to it.</summary>
        private static JsonObject Concept(Request q, JsonObject source, Transfer transfer, string transferred, decimal sign = 1)
        {
            var concept = NewDocument(q, source);
            AddItems(q, concept, source, transfer, null, transferred, sign);
            return concept;
        }

        /// <summary>Copies the source's items (those asked for, when given) into the document with what is left of them, scaled, and sums the document up.</summary>
        private static void AddItems(Request q, JsonObject document, JsonObject source, Transfer transfer, HashSet<Guid?> only, string transferred, decimal sign)
        {
            var items = document["Items"] as JsonArray ?? (JsonArray)(document["Items"] = new JsonArray());
            foreach (var item in Items(source).Where(i => only == null || only.Count == 0 || only.Contains(Json.Guid(i["Guid"]))))
            {
                var quantity = Remaining(q.Company, transfer, item);
                var original = Json.Number(item["Quantity"]);
                if (quantity <= 0)
                    continue;
                var copy = item.DeepClone().AsObject();
                foreach (var field in LinkFields)
                    copy.Remove(field);
                copy["Guid"] = Guid.NewGuid().ToString();
                copy["MasterGuid"] = document["Guid"]?.DeepClone();
                copy["Order"] = items.Count + 1;
                copy["Quantity"] = sign * quantity;
                foreach (var amount in new[] { "Price", "PriceVAT", "PriceInForeignCurrency", "PriceVatInForeignCurrency" }.Where(copy.ContainsKey))
                    copy[amount] = Math.Round(Json.Number(item[amount]) * sign * quantity / original, 2);
                if (transfer != null)
                    copy[transfer.Link] = item["Guid"]?.DeepClone();
                if (transferred != null)
                    copy["Transferred"] = transferred;
                items.Add(copy);
            }
            SumUp(document);
        }

        /// <summary>The document's bases and VAT by rate (0 none, 1 basic, 2 reduced, 3 second reduced) and its total, from its items.</summary>
        private static void SumUp(JsonObject document)
        {
            var byRate = Items(document).GroupBy(i => (int)Json.Number(i["RateVAT"])).ToDictionary(g => g.Key, g => (Base: g.Sum(i => Json.Number(i["Price"])), Vat: g.Sum(i => Json.Number(i["PriceVAT"]))));
            (decimal Base, decimal Vat) Rate(int rate) => byRate.GetValueOrDefault(rate);
            document["Price"] = Rate(0).Base;
            document["PriceHigh"] = Rate(1).Base;
            document["PriceHighVAT"] = Rate(1).Vat;
            document["PriceLow"] = Rate(2).Base;
            document["PriceLowVAT"] = Rate(2).Vat;
            document["PriceThird"] = Rate(3).Base;
            document["PriceThirdVAT"] = Rate(3).Vat;
            document["TotalPriceWithVAT"] = Items(document).Sum(Total);
        }

        /// <summary>Adds to the program's concept the items of the sources that it names (all that is left of them, or the items it names).</summary>
        private static Reply AddInto(Request q, string documentField, string source, string sourcesField, string itemsField, string transferred)
        {
            var body = q.BodyObject;
            var document = (body[documentField] ?? body["Document"] ?? body["Invoice"])?.DeepClone().AsObject() ?? throw new ApiError(400, "The request is invalid.");
            var only = body[itemsField]?.AsArray().Select(g => Json.Guid(g)).ToHashSet();
            var transfer = Transfers.First(t => t.Source == source);
            foreach (var guid in body[sourcesField]?.AsArray().Select(g => Json.Text(g)) ?? Enumerable.Empty<string>())
            {
                var sourceDocument = Find(q, source, guid);
                if (document["BusinessPartnerGuid"] == null)
                    foreach (var field in HeaderFields.Where(f => document[f] == null && sourceDocument[f] != null))
                        document[field] = sourceDocument[field].DeepClone();
                AddItems(q, document, sourceDocument, transfer, only, transferred, 1);
            }
            return Ok(document);
        }

        /// <summary>The source documents of the partner and currency with items left to transfer, as the transfer grid shows them.</summary>
        private static Reply Unfinished(Request q, string source, string statusName)
        {
            var transfer = Transfers.First(t => t.Source == source);
            return Ok(Array(Matching(q, source).Where(x => Items(x.Data).Any(i => Remaining(q.Company, transfer, i) > 0)).Select(x =>
            {
                var status = Status(x.Data, transfer);
                var row = new JsonObject { [statusName] = transfer.StatusByName ? JsonValue.Create(status) : JsonValue.Create(StatusIndex(x.Data, transfer)) };
                if (!transfer.StatusByName)
                    row[statusName + "Value"] = StatusIndex(x.Data, transfer);
                foreach (var field in new[] { "Guid", "DocumentNumber", "Date", "BusinessPartnerGuid", "Name", "CompanyName", "TotalPriceWithVAT", "TotalPriceInForeignCurrency", "CurrencyGuid", "DateTo" })
                    row[field] = x.Data[field]?.DeepClone();
                return row;
            })));
        }

        private static string Status(JsonObject document, Transfer transfer) => StatusNames.ElementAtOrDefault(StatusIndex(document, transfer)) ?? Json.Text(document[transfer.Status]);

        private static int StatusIndex(JsonObject document, Transfer transfer)
        {
            var value = document[transfer.Status];
            var index = System.Array.IndexOf(StatusNames, Json.Text(value));
            return value == null ? 0 : index >= 0 ? index : value is JsonValue number && (number.TryGetValue(out int n) || int.TryParse(Json.Text(value), out n)) ? n : StatusNames.Length;
        }

        /// <summary>
        /// After a document of a target list is put or deleted: each source item's taken quantity, and its
        /// document's status (unfinished, partially or wholly finished), as its linked items now say.
        /// </summary>
        private void UpdateSources(CompanyData company, string changedList, DateTimeOffset time)
        {
            foreach (var transfer in Transfers.Where(t => t.Targets.Contains(changedList)))
                foreach (var record in company[transfer.Source].Records.ToList())
                {
                    var document = record.Data.DeepClone().AsObject();
                    var items = Items(document).ToList();
                    var changed = false;
                    foreach (var item in items)
                    {
                        var taken = Taken(company, transfer, Json.Guid(item["Guid"]).Value);
                        changed |= Json.Number(item[transfer.Done]) != taken;
                        item[transfer.Done] = taken;
                    }
                    if (transfer.Status != null && StatusIndex(document, transfer) < StatusNames.Length && items.Count > 0)
                    {
                        var index = items.All(i => Json.Number(i[transfer.Done]) >= Json.Number(i["Quantity"])) ? 2 : items.Any(i => Json.Number(i[transfer.Done]) > 0) ? 1 : 0;
                        changed |= StatusIndex(document, transfer) != index;
                        document[transfer.Status] = transfer.StatusByName ? JsonValue.Create(StatusNames[index]) : JsonValue.Create(index);
                    }
                    if (changed)
                        store.Put(company[transfer.Source], document, time);
                }
        }

        /// <summary>What the issued invoices deduct of the advance invoice.</summary>
        private static decimal Deducted(CompanyData company, Guid advanceInvoice) => company["IssuedInvoice"].Records.SelectMany(x => Items(x.Data))
            .Where(i => Json.Guid(i["AdvanceInvoiceGuid"]) == advanceInvoice).Sum(i => -Total(i));

        private static decimal Paid(CompanyData company, string liquidations, Guid document) => company[liquidations].Records
            .Where(x => Json.Guid(x.Data["InvoiceGuid"]) == document).Sum(x => Json.Number(x.Data["Amount"]));

        /// <summary>A deduction item in the invoice for each advance invoice: what was paid of it (its total when nothing was), less what is deducted already.</summary>
        private static JsonObject AddDeductions(Request q, JsonObject invoice, IEnumerable<Guid?> advanceInvoices)
        {
            var items = invoice["Items"] as JsonArray ?? (JsonArray)(invoice["Items"] = new JsonArray());
            foreach (var guid in advanceInvoices)
            {
                var advance = Find(q, "AdvanceInvoice", guid?.ToString());
                var paid = Paid(q.Company, "AdvanceInvoiceLiquidation", guid.Value);
                var amount = (paid > 0 ? paid : Json.Number(advance["TotalPriceWithVAT"])) - Deducted(q.Company, guid.Value);
                if (amount <= 0)
                    continue;
                items.Add(new JsonObject
                {
                    ["Guid"] = Guid.NewGuid().ToString(), ["MasterGuid"] = invoice["Guid"]?.DeepClone(), ["Order"] = items.Count + 1,
                    ["Text"] = "Deduction of advance invoice " + Json.Text(advance["DocumentNumber"]),
                    ["Quantity"] = 1, ["UnitPrice"] = -amount, ["Price"] = -amount, ["RateVAT"] = 0, ["PayVAT"] = false, ["PriceVAT"] = 0,
                    ["AdvanceInvoiceGuid"] = guid.ToString(), ["Transferred"] = "LiquidationFromAdvanceInvoice",
                });
            }
            SumUp(invoice);
            return invoice;
        }

        /// <summary>
        /// An advance invoice tax document of the advance invoice: its items, their prices scaled to the amount when one is given; the server
        /// numbers it, as only the server makes them: the next number of the series, which moves on.
        /// </summary>
        /// <remarks>
        /// The amount paid includes VAT: each item takes its share of it as its price with VAT (PayVAT), the last item what is left, so the
        /// items sum to the amount. Its VAT is the program's from a price with VAT at the item's rate (21/121 of it at 21 %, the exact
        /// coefficient) rounded half away from zero to the haléř, and its price the rest; the program prices the item from its unit price
        /// and quantity (to four places) again when it saves. The document is in the home currency: its foreign prices and total are the home ones.
        /// </remarks>
        private JsonObject TaxDocument(Request q, JsonObject advance, decimal? amount)
        {
            var document = Concept(q, advance, null, null);
            document["AdvanceInvoiceGuid"] = advance["Guid"]?.DeepClone();
            document["DateTax"] = document["Date"]?.DeepClone();
            document["DocumentNumber"] = TakeNumber(q, "AdvanceInvoiceTaxDocument", q.Time.Date);
            var total = Json.Number(advance["TotalPriceWithVAT"]);
            if (amount != null && total != 0)
            {
                var items = Items(document).ToList();
                var left = amount.Value;
                foreach (var item in items)
                {
                    var units = Json.Number(item["Quantity"]) * (1 - Json.Number(item["DiscountPercentage"]) / 100);
                    var share = item == items.Last() ? left : Math.Round(Total(item) * amount.Value / total, 2, MidpointRounding.AwayFromZero);
                    var unitPrice = units == 0 ? 0 : Math.Round(share / units, 4, MidpointRounding.AwayFromZero);
                    share = Math.Round(units * unitPrice, 2, MidpointRounding.AwayFromZero);
                    left -= share;
                    var tariff = Json.Number(q.Company["VatRateItem"].Records.FirstOrDefault(x => Json.Number(x.Data["VatSort"]) == Json.Number(item["RateVAT"]))?.Data["VatTariff"]);
                    var vat = Math.Round(share * tariff / (100 + tariff), 2, MidpointRounding.AwayFromZero);
                    item["PayVAT"] = true;
                    foreach (var (field, value) in new[] { ("UnitPrice", unitPrice), ("Price", share - vat), ("PriceVAT", vat), ("UnitPriceInForeignCurrency", unitPrice), ("PriceInForeignCurrency", share - vat), ("PriceVatInForeignCurrency", vat) })
                        item[field] = value;
                }
                SumUp(document);
            }
            document["TotalPriceInForeignCurrency"] = document["TotalPriceWithVAT"]?.DeepClone(); // the home currency's total, which the list shows
            return document;
        }

        /// <summary>The next document number of the series of the document type valid on the date; the series moves on.</summary>
        private string TakeNumber(Request q, string documentType, DateTime date)
        {
            var series = q.Company["NumericalSeries"].Records.FirstOrDefault(x => Json.Is(x.Data["DocumentType"], documentType)
                    && Json.Date(x.Data["ValidFrom"])?.Date <= date && date <= Json.Date(x.Data["ValidTo"])?.Date)
                ?? throw new ApiError(400, "The company has no numerical series for this document.", "NumericalSerieDefinitionNotExist");
            var data = series.Data.DeepClone().AsObject();
            var order = Math.Max(Json.Number(data["DocumentNumberOrder"]), Json.Number(data["MinimalDocumentNumber"]));
            data["DocumentNumberOrder"] = order + 1;
            store.Put(q.Company["NumericalSeries"], data, q.Time);
            return Json.Text(data["PrefixNumber"]) + Json.Text(data["SuffixNumberWithoutDocumentNumberOrder"]) + order.ToString(Json.Text(data["DocumentNumberOrderFormat"]));
        }

        /// <summary>A document for each partner of the template, with the template's header and items.</summary>
        private static IEnumerable<JsonObject> FromTemplate(Request q)
        {
            var template = Find(q, "DocumentTemplate", q.Q("Guid"));
            foreach (var partnerLink in template["BusinessPartners"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                var partner = Find(q, "BusinessPartner", Json.Text(partnerLink["BusinessPartnerGuid"]));
                var document = NewDocument(q, template);
                foreach (var field in new[] { "CompanyName", "Name", "Division", "Street", "ZIP", "City", "Country", "IC", "DIC", "ICDPH", "Email", "Phone" })
                    document[field] = partner[field]?.DeepClone();
                document["BusinessPartnerGuid"] = partner["Guid"]?.DeepClone();
                document["DeliveryAddressGuid"] = partnerLink["BusinessPartnerDeliveryAddressGuid"]?.DeepClone();
                document["SymVar"] = partnerLink["VariableSymbol"]?.DeepClone();
                document["DocumentTemplateGuid"] = template["Guid"]?.DeepClone();
                document["DateDue"] = q.Time.Date.AddDays((double)Json.Number(template["DateDue"])).ToString("s");
                foreach (var field in new[] { "NumberOrder", "DateOrder", "SymConst", "Note", "InternalNote" })
                    document[field] = template[field]?.DeepClone();
                var items = (JsonArray)document["Items"];
                foreach (var item in Items(template))
                {
                    var copy = item.DeepClone().AsObject();
                    foreach (var (from, to) in new[] { ("RateVat", "RateVAT"), ("PayVat", "PayVAT"), ("PriceVat", "PriceVAT") })
                        if (copy.TryGetPropertyValue(from, out var value) && copy.Remove(from))
                            copy[to] = value;
                    copy.Remove("DocumentTemplateGuid");
                    copy["Guid"] = Guid.NewGuid().ToString();
                    copy["MasterGuid"] = document["Guid"]?.DeepClone();
                    items.Add(copy);
                }
                SumUp(document);
                yield return document;
            }
        }

        /// <summary>The partner's documents of the lists that are not paid in full, with what is paid and what is left.</summary>
        private static IEnumerable<JsonObject> Unpaid(Request q, params string[] lists) => lists.SelectMany(list => Matching(q, list).Select(x =>
        {
            var total = Json.Number(x.Data["TotalPriceWithVAT"]);
            var paid = Paid(q.Company, Payable[list].Liquidations, x.Guid);
            return new JsonObject
            {
                ["Guid"] = x.Guid.ToString(), ["DocumentNumber"] = x.Data["DocumentNumber"]?.DeepClone(), ["DocumentType"] = list,
                ["Date"] = x.Data["Date"]?.DeepClone(), ["DateDue"] = x.Data["DateDue"]?.DeepClone(),
                ["CompanyName"] = x.Data["CompanyName"]?.DeepClone(), ["Name"] = x.Data["Name"]?.DeepClone(), ["BusinessPartnerGuid"] = x.Data["BusinessPartnerGuid"]?.DeepClone(),
                ["VariableSymbol"] = x.Data["SymVar"]?.DeepClone(), ["TotalPriceWithVAT"] = total, ["AmountPaid"] = paid,
                ["RestToPay"] = total - paid, ["RestToPayWithoutCurrentLiquidations"] = total - paid, ["PaymentStatus"] = paid <= 0 ? 0 : 1,
            };
        }).Where(row => Json.Number(row["RestToPay"]) > 0));

        /// <summary>The program's cash transaction with an item paying each document that it names, for the amount it names.</summary>
        private static Reply PayingConcept(Request q)
        {
            var body = q.BodyObject;
            var cash = body["CashTransaction"]?.DeepClone().AsObject() ?? throw new ApiError(400, "The request is invalid.");
            var items = cash["Items"] as JsonArray ?? (JsonArray)(cash["Items"] = new JsonArray());
            foreach (var info in body["LiquidationInfos"]?.AsArray().OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
            {
                var payable = Payable.TryGetValue(Json.Text(info["DocumentType"]) ?? "", out var p) ? p : throw new ApiError(400, "This document cannot be paid by a cash transaction.");
                var document = Find(q, payable.List, Json.Text(info["Guid"]));
                var amount = Json.Number(info["Amount"]);
                if (cash["BusinessPartnerGuid"] == null)
                    foreach (var field in HeaderFields.Take(15).Where(f => document[f] != null))
                        cash[field] = document[field].DeepClone();
                items.Add(new JsonObject
                {
                    ["Guid"] = Guid.NewGuid().ToString(), ["MasterGuid"] = cash["Guid"]?.DeepClone(), ["Order"] = items.Count + 1,
                    ["Text"] = "Payment of " + Json.Text(document["DocumentNumber"]),
                    ["Quantity"] = 1, ["UnitPrice"] = amount, ["Price"] = amount, ["RateVAT"] = 0, ["PayVAT"] = false, ["PriceVAT"] = 0,
                    [payable.ItemLink] = document["Guid"]?.DeepClone(),
                });
            }
            SumUp(cash);
            cash["TotalPriceInForeignCurrency"] = cash["TotalPriceWithVAT"].DeepClone(); // the home currency's total, which the list shows
            return Ok(cash);
        }

        /// <summary>The payments that a saved cash transaction's items make of the documents they name (an item's Guid is its payment's); those of its items gone, or of it deleted (cash null), go.</summary>
        private void LiquidateBy(CompanyData company, Guid cashTransaction, JsonObject cash, DateTimeOffset time)
        {
            var items = cash == null ? new List<JsonObject>() : Items(cash).ToList();
            foreach (var (list, liquidations, link) in Payable.Values)
            {
                foreach (var gone in company[liquidations].Records.Where(x => Json.Guid(x.Data["CashTransactionGuid"]) == cashTransaction && !items.Any(i => Json.Guid(i["Guid"]) == x.Guid)).ToList())
                    store.Delete(company[liquidations], gone.Guid, time);
                foreach (var item in items.Where(i => Json.Guid(i[link]) is Guid document && company[list].Find(document) != null))
                    store.Put(company[liquidations], new JsonObject
                    {
                        ["Guid"] = item["Guid"]?.DeepClone(), ["CompanyGuid"] = company.Guid.ToString(), ["InvoiceGuid"] = item[link].DeepClone(), ["Date"] = cash["Date"]?.DeepClone(),
                        ["Amount"] = Total(item), ["AmountInForeignCurrency"] = Total(item), ["CashTransactionGuid"] = cashTransaction.ToString(), ["CashTransactionDocumentNumber"] = cash["DocumentNumber"]?.DeepClone(),
                    }, time);
            }
        }
    }
}
