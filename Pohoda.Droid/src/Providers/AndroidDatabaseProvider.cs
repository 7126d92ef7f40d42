/*
 * Supplies the base database provider with the MyDocuments special folder as its database
 * directory.
 */
using Pohoda.Core.Providers;
using System;

namespace Pohoda.Droid.Providers
{
	public class AndroidDatabaseProvider : DatabaseProviderBase
	{
		protected override string GetDatabaseDirectory()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
		}
	}
}
