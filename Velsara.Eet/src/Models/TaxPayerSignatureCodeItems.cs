/*
 * Holds six SaleData fields with the same names and types: taxpayer id, premises, register,
 * receipt number, sale date and total.
 */
using System;

namespace Velsara.Eet.Models
{
  public class TaxPayerSignatureCodeItems
  {
    public string TaxIdentificationNumber { get; set; }
    public int BusinessPremisesId { get; set; }
    public string CashRegisterId { get; set; }
    public string ReceiptSerialNumber { get; set; }
    public DateTimeOffset SaleDate { get; set; }
    public decimal SaleTotalAmount { get; set; }
  }
}
