/*
 * Adds a varchar DocumentTemplateNameNormalized column to DocumentTemplate when it is absent.
 * Outside that guard it requests an index on the column, so the index call is attempted on every
 * run.
 */
using Velsara.Common.Migration;

namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[DatabaseMigration(2019081500)]
	public class AddDocumentTemplateNameNormalizedColumn_2019081500 : DatabaseMigrationBase
	{
		public override void Up()
		{
			if (!ContainsColumn("DocumentTemplate", "DocumentTemplateNameNormalized"))
			{
				AddColumn("DocumentTemplate", "DocumentTemplateNameNormalized", "varchar");
			}

			CreateIndexIfNotExists("DocumentTemplate", "DocumentTemplateNameNormalized", false);
		}
	}
}
