/*
 * Adds an integer VatCalculationMethod column to five document tables and fills it per row. Under
 * the Slovak locale every row gets RoundedCoefficient. Otherwise a row gets ExactCoefficient or
 * RoundedCoefficient depending on how its dates compare with a fixed start value. A table whose
 * column already exists is skipped entirely.
 */
using SQLite;
using Velsara.Common.Migration;
using System;
using System.Collections.Generic;
using Velsara.Calculations.VatCalculation.Constants;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019052001)]
	public class AddVatCalculationMethodToDocuments_2019052001 : DatabaseMigrationBase
	{
		/// <summary>
		/// The start value is inlined into the SQL as a raw tick count and compared numerically
		/// with the Date and DateTax columns.
		/// </summary>
		private static readonly long NewVatCalculationMethodStartDate = new DateTime(2019, 10, 1).Ticks;

		//Table which contains TaxDate column.
		private static readonly HashSet<string> TablesWithTaxDate = new HashSet<string>
		{
			"Invoice",
			"CashTransaction"
		};

		public override void Up()
		{
			AddVatCalculationMethodColumn("Invoice");
			AddVatCalculationMethodColumn("ReceivedOrder");
			AddVatCalculationMethodColumn("CashTransaction");
			AddVatCalculationMethodColumn("AdvanceInvoice");
			AddVatCalculationMethodColumn("SaleVoucher");
		}

		private void AddVatCalculationMethodColumn(string tableName)
		{
			if (ContainsColumn(tableName, "VatCalculationMethod"))
			{
				return;
			}

			AddColumn(tableName, "VatCalculationMethod", "integer");

			if (Pohoda.Core.Util.ApplicationLocale.IsSlovak)
			{
				Connection.Execute($"UPDATE {tableName} SET VatCalculationMethod = {(int)VatCalculationMethodEnum.RoundedCoefficient}");
			}
			else
			{
				// Tables outside TablesWithTaxDate are judged by Date alone. A NULL Date makes the
				// test unknown, so such a row falls to RoundedCoefficient.
				if (!TablesWithTaxDate.Contains(tableName))
				{
					Connection.Execute(
						$"UPDATE {tableName} SET VatCalculationMethod = CASE WHEN Date >= {NewVatCalculationMethodStartDate} " +
						$"THEN {(int)VatCalculationMethodEnum.ExactCoefficient} ELSE {(int)VatCalculationMethodEnum.RoundedCoefficient} END");
				}
				else
				{
					// When both dates are set, both branches reduce to whether DateTax has reached
					// the start value. For example, a Date after the start with a DateTax before
					// it gives RoundedCoefficient. A NULL in either date also gives
					// RoundedCoefficient.
					Connection.Execute($"UPDATE {tableName} SET VatCalculationMethod = CASE WHEN " +
						$"(Date = DateTax AND Date >= {NewVatCalculationMethodStartDate}) OR (Date <> DateTax AND DateTax >= {NewVatCalculationMethodStartDate}) " +
						$"THEN {(int)VatCalculationMethodEnum.ExactCoefficient} ELSE {(int)VatCalculationMethodEnum.RoundedCoefficient} END");
				}
			}
		}
	}
}
