using System;
using System.Linq;
using System.Xml.Linq;
using Velsara.Isdoc.DataModels;
using Velsara.Isdoc.Services;
using Xunit;

namespace Enterprise.Tests.PohodaCore.AreaD
{
    public class IsdocDocumentTests
    {
        private static readonly XNamespace Isdoc = "http://isdoc.cz/namespace/2013";

        [Fact]
        public void InvoiceXml_HoldsNumberPartnerLinesAndTotals()
        {
            var invoice = new IsdocInvoice
            {
                DocumentType = DocumentTypeType.TaxDocument,
                ID = "FV2024001",
                UUID = "0A1B2C3D-0000-0000-0000-000000000001",
                IssueDate = new DateTime(2024, 3, 5),
                LocalCurrencyCode = "CZK",
                CurrRate = 1,
                RefCurrRate = 1,
                AccountingSupplierParty = new AccountingSupplierPartyType { Party = new PartyType { PartyName = new PartyNameType { Name = "Dodavatel s.r.o." } } },
                Items = new object[]
                {
                    new AccountingCustomerPartyType
                    {
                        Party = new PartyType
                        {
                            PartyIdentification = new PartyIdentificationType { ID = "25596641" },
                            PartyName = new PartyNameType { Name = "Odběratel a.s." },
                            PartyTaxScheme = new[] { new PartyTaxSchemeType { CompanyID = "CZ25596641", TaxScheme = nameof(TaxSchemeEnum.VAT) } }
                        }
                    }
                },
                InvoiceLines = new[]
                {
                    new InvoiceLineType
                    {
                        ID = "L1",
                        InvoicedQuantity = new QuantityType { unitCode = "ks", Value = 2.5m },
                        LineExtensionAmount = 100m,
                        LineExtensionAmountTaxInclusive = 121m,
                        LineExtensionTaxAmount = 21m,
                        ClassifiedTaxCategory = new ClassifiedTaxCategoryType { Percent = 21m, VATCalculationMethod = VATCalculationMethodType.InputScheme },
                        Item = new ItemType { Description = "Zboží" }
                    }
                },
                TaxTotal = new TaxTotalType
                {
                    TaxSubTotal = new[] { new TaxSubTotalType { TaxableAmount = 100m, TaxAmount = 21m, TaxInclusiveAmount = 121m, TaxCategory = new TaxCategoryType { Percent = 21m } } },
                    TaxAmount = 21m
                },
                LegalMonetaryTotal = new LegalMonetaryTotalType { TaxExclusiveAmount = 100m, TaxInclusiveAmount = 121m, PayableAmount = 121m }
            };

            var service = new StwIsdocService();
            service.InitializeIsdocService(invoice);
            XDocument xml = service.GenerateIsdocToXDocument(false);

            XElement root = xml.Root;
            Assert.Equal(Isdoc + "Invoice", root.Name);
            Assert.Equal("utf-8", xml.Declaration.Encoding);
            Assert.Equal("1", root.Element(Isdoc + "DocumentType").Value);
            Assert.Equal("FV2024001", root.Element(Isdoc + "ID").Value);
            Assert.Equal("2024-03-05", root.Element(Isdoc + "IssueDate").Value);
            // Elements follow the format's order: the number before the date, the supplier before the customer.
            var names = root.Elements().Select(e => e.Name.LocalName).ToList();
            Assert.True(names.IndexOf("ID") < names.IndexOf("IssueDate"));
            Assert.True(names.IndexOf("AccountingSupplierParty") < names.IndexOf("AccountingCustomerParty"));

            XElement customer = root.Element(Isdoc + "AccountingCustomerParty").Element(Isdoc + "Party");
            Assert.Equal("25596641", customer.Element(Isdoc + "PartyIdentification").Element(Isdoc + "ID").Value);
            Assert.Equal("Odběratel a.s.", customer.Element(Isdoc + "PartyName").Element(Isdoc + "Name").Value);
            Assert.Equal("CZ25596641", customer.Element(Isdoc + "PartyTaxScheme").Element(Isdoc + "CompanyID").Value);

            XElement line = Assert.Single(root.Element(Isdoc + "InvoiceLines").Elements(Isdoc + "InvoiceLine"));
            Assert.Equal("2.5", line.Element(Isdoc + "InvoicedQuantity").Value);
            Assert.Equal("ks", line.Element(Isdoc + "InvoicedQuantity").Attribute("unitCode").Value);
            Assert.Equal("121", line.Element(Isdoc + "LineExtensionAmountTaxInclusive").Value);
            Assert.Equal("0", line.Element(Isdoc + "ClassifiedTaxCategory").Element(Isdoc + "VATCalculationMethod").Value);
            // Foreign-currency amounts and optional flags stay out unless marked as set.
            Assert.Null(line.Element(Isdoc + "LineExtensionAmountCurr"));
            Assert.Null(line.Element(Isdoc + "ClassifiedTaxCategory").Element(Isdoc + "VATApplicable"));

            Assert.Equal("21", root.Element(Isdoc + "TaxTotal").Element(Isdoc + "TaxAmount").Value);
            Assert.Equal("121", root.Element(Isdoc + "LegalMonetaryTotal").Element(Isdoc + "PayableAmount").Value);
        }
    }
}
