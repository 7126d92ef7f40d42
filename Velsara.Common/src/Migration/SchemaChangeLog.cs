/*
 * One schema change log row. ExecutionOrder sequences the rows, and the latest successful row's
 * Version is read as the database version.
 */
using System;

namespace Velsara.Common.Migration
{
	public class SchemaChangeLog
	{
		public int ExecutionOrder { get; set; }
		public int Version { get; set; }
		public string MigrationId { get; set; }
		public DateTime ExecutionDate { get; set; }
		public MigrationExecutionStatus ExecutionStatus { get; set; }
		public string Details { get; set; }
	}
}
