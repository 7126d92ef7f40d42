/*
 * Holds a tax base and its VAT amount, returned by the document price calculations.
 */
namespace Velsara.Calculations.DataModels
{
	public class TaxBaseAndVat
	{
		public TaxBaseAndVat() { }

		public TaxBaseAndVat(decimal taxBase, decimal vat)
		{
			this.TaxBase = taxBase;
			this.Vat = vat;
		}

		public decimal TaxBase { get; set; }

		public decimal Vat { get; set; }
	}
}
