
/*
 * Adds MainWarehouseGuid to Storage and fills it, for every storage, with the Guid of the top
 * storage in its ParentId chain.
 */
namespace Pohoda.Core.Persistence.Migration.Migrations
{
	[Velsara.Common.Migration.DatabaseMigration(2021051300)]
	public class AddMainWarehouseGuidColumnToStorage_2021051300 : DatabaseMigrationBase
	{
		/// <summary>
		/// The CTE walks up ParentId to the storage with no parent; that root Guid becomes
		/// MainWarehouseGuid, and a root points to itself.
		/// </summary>
		private const string UpdateMainWarehouseGuidRecursiveScript =
@"WITH RECURSIVE recCTE AS
(
    SELECT 
	    Guid, 
        ParentId AS original_ParentGuid, 
        ParentId AS next_ParentGuid, 
        CAST(NULL AS varchar(36)) AS root_Guid,
        CASE WHEN ParentId IS NULL THEN 1 END AS is_root,
		0 AS RecursionLevel
    FROM Storage
	WHERE Guid <> IFNULL(ParentId, CAST(0x0 AS varchar(36))) --fix error, when it is own parent

    UNION ALL

    SELECT
        recCTE.Guid, 
        recCTE.original_ParentGuid,
        Storage.ParentId,
        CASE WHEN Storage.ParentId IS NULL THEN recCTE.next_ParentGuid ELSE recCTE.root_Guid END,
        NULL AS is_root,
		(recCTE.RecursionLevel + 1) AS RecursionLevel
    FROM
        recCTE
        INNER JOIN Storage ON recCTE.next_ParentGuid = Storage.Guid
		WHERE recCTE.Guid <> IFNULL(Storage.ParentId, CAST(0x0 AS varchar(36)))
		AND Storage.Guid <>  IFNULL(Storage.ParentId, CAST(0x0 AS varchar(36)))
		AND recCTE.RecursionLevel  <= 90 --in case of endless loop, should not happen
)

UPDATE Storage
SET MainWarehouseGuid = (SELECT IFNULL(recCTE.root_Guid, Storage.Guid)
FROM recCTE 
WHERE Storage.Guid = recCTE.guid
AND (recCTE.root_Guid IS NOT NULL OR recCTE.is_root = 1))";

		public override void Up()
		{
			// Returns before the fill when the column already exists, so a rerun never recomputes
			// the stored values.
			if (ContainsColumn("Storage", "MainWarehouseGuid"))
			{
				return;
			}

			AddColumn("Storage", "MainWarehouseGuid", "varchar(36)");

			// This has to follow AddColumn, because the UPDATE writes the new column. Example: C
			// has parent B, B has parent A, and A has none. C's row steps to B and then to A,
			// whose ParentId is NULL, so root_Guid becomes A. B likewise gets A. A matches through
			// is_root, and IFNULL falls back to its own Guid. A storage whose chain never reaches
			// a parentless storage matches no row and gets NULL.
			Connection.Execute(UpdateMainWarehouseGuidRecursiveScript);
		}
	}
}
