/*
 * Event data for one migration starting: MigrationIdentifier holds its version, and MigrationOrder
 * holds its zero-based position in the run.
 */
using System;

namespace Velsara.Common.Migration
{
	public class MigrationBeganEventArgs : EventArgs
	{
		public int MigrationIdentifier { get; set; }
		public int MigrationOrder { get; set; }

		public MigrationBeganEventArgs(int migrationIdentifier, int migrationOrder)
		{
			MigrationIdentifier = migrationIdentifier;
			MigrationOrder = migrationOrder;
		}
	}
}
