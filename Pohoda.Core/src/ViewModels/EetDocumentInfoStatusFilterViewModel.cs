/*
 * Supplies a list view with a preset set of EET document status filter items. Emptiness and count
 * come from Items, the list starts marked fully loaded, and loading more finishes at once without
 * adding anything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Pohoda.Core.Eet;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Core.ViewModels
{
	public class EetDocumentInfoStatusFilterViewModel : ILoadMoreListViewModel, IEmptyListViewModel
	{
		public List<EetDocumentInfoStatusFilterItem> Items { get; set; }

		public EetDocumentInfoListViewModel EetDocumentInfoListViewModel { get; set; }

		/// <summary>
		/// Compared with false so that a null Items list reads as not empty rather than producing
		/// null.
		/// </summary>
		public bool IsListEmpty => Items?.Any() == false;

		public string GridIsEmptyText => SharedStrings.ListNoItems;

		public bool IsListFullyLoaded { get; set; } = true;

		/// <summary>
		/// Gets the number of elements to display
		/// </summary>
		public int GetCount() => Items.Count;

		public Task LoadNextAsync() => Task.CompletedTask;

	}
}
