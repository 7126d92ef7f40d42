/*
 * Event data holding a migration's progress value, which is forwarded with the migration as
 * sender.
 */
using System;

namespace Velsara.Common.Migration
{
	public class MigrationProgressChangedEventArgs : EventArgs
	{
		public decimal Progress { get; set; }

		public MigrationProgressChangedEventArgs(decimal progress)
		{
			Progress = progress;
		}
	}
}
