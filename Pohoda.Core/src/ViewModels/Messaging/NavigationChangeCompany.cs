/*
 * Data for switching companies: the new and old identifiers plus a header text.
 */
using System;

namespace Pohoda.Core.ViewModels.Messaging
{
	public class NavigationChangeCompany
	{
		public Guid NewGuid { get; set; }
		public Guid OldGuid { get; set; }
		public string Header { get; set; }
	}
}
