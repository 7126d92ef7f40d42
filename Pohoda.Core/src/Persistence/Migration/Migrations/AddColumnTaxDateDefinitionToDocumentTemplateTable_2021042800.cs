/*
 * Adds a varchar TaxDateDefinition column to DocumentTemplate and fills every existing template
 * with a placeholder text chosen by the application locale, Slovak or Czech.
 */
using Pohoda.Core.Util;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021042800)]
	public class AddColumnTaxDateDefinitionToDocumentTemplateTable_2021042800 : DatabaseMigrationBase
	{
		private const string FillTaxDateDefinitionCz = "UPDATE DocumentTemplate SET TaxDateDefinition = '{DatumVystaveni}'";
		private const string FillTaxDateDefinitionSk = "UPDATE DocumentTemplate SET TaxDateDefinition = '{DatumVystavenia}'";

		public override void Up()
		{
			if (ContainsColumn("DocumentTemplate", "TaxDateDefinition"))
			{
				return;
			}

			AddColumn("DocumentTemplate", "TaxDateDefinition", "varchar");

			// As with the email signature migration, a locale that is neither Slovak nor Czech
			// leaves TaxDateDefinition NULL.
			if (ApplicationLocale.IsSlovak)
			{
				this.Connection.Execute(FillTaxDateDefinitionSk);
			}

			// The two checks are independent, so if both locale flags were true, the Czech update
			// would run second and its value would remain.
			if (ApplicationLocale.IsCzech)
			{
				this.Connection.Execute(FillTaxDateDefinitionCz);
			}
		}
	}
}
