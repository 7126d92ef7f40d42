/*
 * Mutable data bag that describes one document for printing. It holds header text and numbers,
 * issuer, payment method, accepted amounts and rounding, foreign-currency figures, priced totals,
 * name and address fields, the company and the line items. It also carries flags that switch
 * optional output on or off. Every document type in this namespace builds on it. Beyond plain
 * properties it derives foreign-currency status and answers two item queries, both of which scan
 * Items.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;


namespace Velsara.Print.Models.Documents
{
      public class PrintableDocument : IPrintDataContainer
      {
            public string DocumentName { get; set; }

            public string DocumentNumber { get; set; }

            public DateTimeOffset Date { get; set; }

            public string DocumentText { get; set; }

            public string Note { get; set; }

            public string Issuer { get; set; }

            public string IssuerUserName { get; set; }

            public DataTypes.PaymentTypePrintInfo PaymentMethod { get; set; }

            /// <summary>
            /// True only when both ExchangeRate and ExchangeRateQuantity are set. Currency and
            /// IsPaymentTypeInForeignCurrency play no part, so a rate such as 25.3 with no quantity
            /// still reports a home-currency document.
            /// </summary>
            public bool IsDocumentInForeignCurrency => this.ExchangeRate.HasValue && this.ExchangeRateQuantity.HasValue;

            public bool IsPaymentTypeInForeignCurrency { get; set; }

            public decimal AcceptedAmount { get; set; }

            public decimal AcceptedAmountInCzk { get; set; }

            public decimal Rounding { get; set; }

            public bool IsCashTransactionWithLiquidation { get; set; }

            public bool IsStockItemChildPrintingAllowed { get; set; }

            public bool IsDocumentItemNotePrinted { get; set; }

            public bool IsItemTemplateCodePrinted { get; set; }

            public bool IsEmailOnInvoicePrinted { get; set; }

            public decimal? ExchangeRate { get; set; }

            public int? ExchangeRateQuantity { get; set; }

            public decimal TotalPriceInForeignCurrency { get; set; }

            public string Currency { get; set; }

            public decimal RoundingAmountInForeignCurrency { get; set; }

            public decimal Price { get; set; }

            public decimal PriceHigh { get; set; }

            public decimal PriceHighVat { get; set; }

            public decimal PriceLow { get; set; }

            public decimal PriceLowVat { get; set; }

            public decimal PriceThird { get; set; }

            public decimal PriceThirdVat { get; set; }

            public decimal TotalPrice { get; set; }

            public string CompanyName { get; set; }

            public string Name { get; set; }

            public string Division { get; set; }

            public string City { get; set; }

            public string Street { get; set; }

            public string Zip { get; set; }

            public string IdentificationNumber { get; set; }

            public string TaxIdentificationNumber { get; set; }

            public PrintableCompany Company { get; set; }

            /// <summary>
            /// The setter is public, and assigning null makes both item queries below throw, since
            /// they call Any on this collection.
            /// </summary>
            public Collection<PrintableDocumentItem> Items { get; set; }


            public bool IsReverseChargePrintAllowed { get; set; }

            public PrintableDocument()
            {
                // Starting with an empty collection lets callers add items directly and makes both
                // queries return false for a document without items.
                this.Items = new Collection<PrintableDocumentItem>();
            }

            /// <summary>
            /// Any stops at the first item whose VatRate matches. Text items and items with
            /// ShowItem false count too, because only VatRate is checked.
            /// </summary>
            public bool HasSomeDocumentItemInSpecificVatRate(VatRateTypeEnum vatRateType)
            {
                return this.Items.Any(
                                      x => x.VatRate == vatRateType
                                     );
            }

            /// <summary>
            /// Both conditions must hold on the same item. A reverse-charge item in another rate
            /// plus a plain item in this rate gives false.
            /// </summary>
            public bool HasSomeDocumentItemReverseChargeInSpecificVatRate(VatRateTypeEnum vatRateType)
            {
                return this.Items.Any(
                                      x => x.HasReverseCharge && x.VatRate == vatRateType
                                     );
            }
      }
}
