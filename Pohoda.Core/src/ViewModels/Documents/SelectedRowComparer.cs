/*
 * Orders transfer rows so that rows with a non-null ErrorMessage come before rows without one.
 * Rows with the same error state compare as equal, and null rows sort after every non-null row.
 */
using System.Collections.Generic;
using Pohoda.Core.DataModels;

namespace Pohoda.Core.ViewModels.Documents
{
	public class SelectedRowComparer<TTransferGridRowViewModel, TEntity> : IComparer<TTransferGridRowViewModel> where TEntity : IGuidSupport where TTransferGridRowViewModel : ITransferGridRowViewModel<TEntity>
	{
		public int Compare(TTransferGridRowViewModel first, TTransferGridRowViewModel second)
		{
			if (first == null) return second == null ? 0 : 1;
			if (second == null) return -1;
			var firstHasError = first.ErrorMessage != null;
			var secondHasError = second.ErrorMessage != null;
		
			// Equal error states return zero, so the order among rows that both have errors, or
			// both lack them, depends on the sort algorithm.
			if (firstHasError == secondHasError) return 0;
			return firstHasError ? -1 : 1;
		}
	}
}
