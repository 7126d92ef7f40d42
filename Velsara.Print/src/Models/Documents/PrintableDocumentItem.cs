/*
 * One line of a printable document. It holds an Id and optional ParentItemId, code and texts, and
 * the VAT rate. It also carries quantity and prices in home and foreign currency, display flags,
 * registration-number, expiry and warranty data, and the reverse-charge flag that
 * PrintableDocument queries by VAT rate. Three members are computed from others rather than
 * stored.
 */
using System;
using Velsara.Common.Constants.Enums;
using Velsara.Common.Interfaces;


namespace Velsara.Print.Models.Documents
{
      public class PrintableDocumentItem : IPrintableRegistrationNumberDocumentItem
      {
            public Guid Id { get; set; }

            public Guid? ParentItemId { get; set; }

            public string Code { get; set; }

            public string Text { get; set; }

            public string Note { get; set; }

            public VatRateTypeEnum VatRate { get; set; }

            public decimal Quantity { get; set; }

            public decimal UnitPrice { get; set; }

            public decimal Price { get; set; }

            public decimal UnitPriceInForeignCurrency { get; set; }

            public decimal PriceInForeignCurrency { get; set; }

            public decimal PriceVatInForeignCurrency { get; set; }

            /// <summary>
            /// Derived on every read, e.g. 80.00 + 16.80 = 96.80; it has no setter, so set the two
            /// parts instead.
            /// </summary>
            public decimal TotalPriceInForeignCurrency => this.PriceInForeignCurrency + this.PriceVatInForeignCurrency;

            public decimal Vat { get; set; }

            public string UnitOfMeasurement { get; set; }

            public bool IsCompletOrSuite { get; set; }

            public bool IsCompletOrSuiteItem { get; set; }

            public bool IsTextItem { get; set; }

            public bool IsLiquidationFromAdvanceInvoice { get; set; }

            public string UnitOfMeasurementShort
            {
                  get
                  {
                        var result = UnitOfMeasurement;
                        // Null values and values of up to four characters pass through unchanged;
                        // longer values are cut to their first four, e.g. "Kilogram" gives "Kilo".
                        if (UnitOfMeasurement != null && UnitOfMeasurement.Length > 4)
                        {
                              result = UnitOfMeasurement.Substring(0, 4);
                        }

                        return result;
                  }
            }

            public decimal DiscountPercentage { get; set; }

            /// <summary>
            /// Recomputed on each read as Price + Vat, e.g. 100 + 21 = 121; IsVatIncluded and
            /// DiscountPercentage are not applied here.
            /// </summary>
            public decimal PriceWithVat => this.Price + this.Vat;

            public bool IsVatIncluded { get; set; }

            public bool ShowItem { get; set; }

            public bool ShowPriceAndVat { get; set; }

            public RegistrationNumberEnum RegistrationNumberEnum { get; set; }

            public string RegistrationNumberName { get; set; }

            public DateTime? ExpirationDate { get; set; }

            public int? WarrantyLength { get; set; }

            public WarrantyUnitEnum WarrantyUnit { get; set; }

            public bool HasReverseCharge { get; set; }

      }
}
