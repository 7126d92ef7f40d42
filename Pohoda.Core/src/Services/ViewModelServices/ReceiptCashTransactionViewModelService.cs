/*
 * Adds navigation from a receipt cash transaction to advance invoice tax documents on top of the
 * shared document service. Both methods navigate through the current view model and pass a
 * NavigationParentItemDetail. One sets the chosen document's Guid to open that document's detail,
 * and the other passes an empty detail to open the list.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using Pohoda.Core.Api.Core;
using Pohoda.Core.Converters;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.DataModels.Liquidations;
using Pohoda.Core.EntityService.Services.Documents;
using Pohoda.Core.Extensions;
using Pohoda.Core.Helpers;
using Pohoda.Core.Repository;
using Pohoda.Core.ViewModels.Documents.AdvanceInvoiceTaxDocuments;
using Pohoda.Core.ViewModels.Messaging;
using Velsara.Common.Extensions;
using Velsara.Common.Util;

namespace Pohoda.Core.Services.ViewModelServices
{
    public class ReceiptCashTransactionViewModelService : DocumentViewModelServiceBase<ReceiptCashTransaction, ReceiptCashTransactionItem>
    {
		public async Task ShowAdvanceInvoiceTaxDocument(Guid advanceInvoiceTaxDocumentGuid)
		{
			// An empty Guid means there is no linked document, so nothing is opened.
			if (!advanceInvoiceTaxDocumentGuid.IsEmpty())
			{
				await CurrentViewModel.NavigateTo<AdvanceInvoiceTaxDocumentViewModel>(
					new NavigationParentItemDetail
					{
						Guid = advanceInvoiceTaxDocumentGuid,
					});
			}
		}

		public async Task ShowAdvanceInvoiceTaxDocumentList()
		{
			await CurrentViewModel.NavigateTo<AdvanceInvoiceTaxDocumentListViewModel>(new NavigationParentItemDetail());
		}
	}
}
