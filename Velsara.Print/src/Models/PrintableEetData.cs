/*
 * Holds EET record values for printing as plain settable properties, with no validation.
 */
using System;

namespace Velsara.Print.Models
{
    public class PrintableEetData
    {
        public int? BusinessPremisesId { get; set; }

        public string CashRegisterId { get; set; }

        public bool IsSimplifiedSaleMode { get; set; } 

        public string TaxPayerSignatureCode { get; set; }

        public string FiscalIdentificationCode { get; set; }

        public string TaxPayerSecurityCode { get; set; }

        public DateTime? SaleDate { get; set; }

        /// <summary>
        /// Unlike SaleDate, this value keeps its UTC offset.
        /// </summary>
        public DateTimeOffset? SendingDate { get; set; }

        /// <summary>
        /// Leaves each property at its default: null, or false for IsSimplifiedSaleMode.
        /// </summary>
        public PrintableEetData()
        {

        }
    }
}
