/*
 * Tags a migration class with the version it is recorded under and whether it runs when a new
 * database is initialized.
 */
using System;

namespace Velsara.Common.Migration
{
	[AttributeUsage(AttributeTargets.Class)]
	public class DatabaseMigrationAttribute : Attribute
	{
		public int Version { get; }
		public bool IsAppliedOnNewDb { get; set; }

		public DatabaseMigrationAttribute(int version)
		{
			Version = version;
			IsAppliedOnNewDb = false;
		}
	}
}
