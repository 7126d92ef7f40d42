/*
 * Gives EET-capable list fragments two row actions, sending a document to EET and printing its
 * receipt. Both are passed on to the fragment's view model. The method returns true when it
 * handles one of these actions and false for any other action name. This lets a caller try it
 * alongside other action handlers.
 */
using System.Threading.Tasks;
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Pohoda.Core;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using Pohoda.Core.Extensions;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Documents.CashTransactions;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    public static class EetDocumentListFragmentExtensions
    {
        public static async Task<bool> HandleEetActions<TDocument>(this IEetDocumentListFragment fragment,
            string actionName, TDocument document)
            where TDocument : class, IEetDocument, new()
        {
            if (actionName.Equals(SharedStrings.ListItemActionSendToEet))
            {
                await fragment.ViewModel.SendToEetWithEetViewModelService(document);

                return true;
            }

            // This branch makes no printer-port check, unlike the PDF branch in the generic
            // document list. Every receipt-print request that reaches it goes to the view model's
            // EET print path.
            if (actionName.Equals(SharedStrings.ListItemActionPrintReceipt))
            {
                await fragment.ViewModel.PrintDocumentWithEetViewModelService(document);

                return true;
            }

            return false;
        }
    }
}
