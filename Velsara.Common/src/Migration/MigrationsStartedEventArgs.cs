/*
 * Event data raised before pending migrations run. It holds their versions in run order and how
 * many there are, which is the same number as the list's length when the service builds it.
 */
using System;
using System.Collections.Generic;

namespace Velsara.Common.Migration
{
	public class MigrationsStartedEventArgs : EventArgs
	{
		public List<int> PendingMigrationIdentifiers { get; set; }
		public int PendingMigrationCount { get; set; }

		public MigrationsStartedEventArgs(List<int> pendingMigrationIdentifiers, int pendingMigrationCount)
		{
			PendingMigrationIdentifiers = pendingMigrationIdentifiers;
			PendingMigrationCount = pendingMigrationCount;
		}
	}
}
