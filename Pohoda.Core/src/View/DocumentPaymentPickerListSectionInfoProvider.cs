/*
 * Assigns each payment picker row to a list section. Rows the view model reports as selected share
 * one fixed section. Every other row goes into a section for the calendar month of its date, and
 * that month's title is wrapped in a search caption while a search keyword is set.
 */
using Pohoda.Core.DataModels;
using Pohoda.Core.ViewModels.Documents;
using Velsara.Common.Extensions;

namespace Pohoda.Core.View
{
	/// <summary>
	/// ListSectionInfoProvider implementation for <see cref="DocumentPaymentPickerViewModel"/>
	/// </summary>
	public class DocumentPaymentPickerListSectionInfoProvider : ListSectionInfoProviderBase<LiquidatedDocumentGridRow>
	{
		DocumentPaymentPickerViewModel viewModel;

		/// <summary>
		/// Month keys from GetHeaderInfoDefault are always positive, so this negative key never
		/// collides with them.
		/// </summary>
		const int SelectedItemsSectionId = -2;

		public DocumentPaymentPickerListSectionInfoProvider(DocumentPaymentPickerViewModel viewModel)
		{
			this.viewModel = viewModel;
		}

		protected override ListSectionInfo GetHeaderInfo(LiquidatedDocumentGridRow item)
		{
			// Checked before the search branch, so selected rows stay in the selected section even
			// while a search is active.
			if (viewModel.IsItemInSelectedItemGroup(item))
			{
				return ListSectionInfo.Create(SelectedItemsSectionId, SharedStrings.SelectedDocuments);
			}

			if (viewModel.SearchKeyword.IsNullOrWhiteSpace() == false)
			{
				var resultInfo = GetHeaderInfoDefault(item);
				resultInfo.Title = string.Format(SharedStrings.SearchedDocuments, resultInfo.Title);
				return resultInfo;
			}

			return GetHeaderInfoDefault(item);
		}

		private ListSectionInfo GetHeaderInfoDefault(LiquidatedDocumentGridRow item)
		{
			// The "yyyyMM" text parses to year × 100 + month, so every row from the same month
			// shares one key, and later months get larger keys.
			int key = int.Parse(item.Date.ToString("yyyyMM"));
			string title = item.Date.ToString("Y");

			return ListSectionInfo.Create(key, title);
		}
	}
}
