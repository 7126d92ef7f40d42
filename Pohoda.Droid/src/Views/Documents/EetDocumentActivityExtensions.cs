/*
 * Shared EET menu handling for any activity that exposes an IEetDocumentViewModel. It decides
 * whether the send entry is visible and routes the print and send entries to the view model's EET
 * services.
 */
using Android.Runtime;
using Android.Views;
using Pohoda.Core;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Eet;
using Pohoda.Core.Extensions;
using Pohoda.Core.ViewModels.Documents;

namespace Pohoda.Droid.Views.Documents;

public static class EetDocumentActivityExtensions
{
    public static void HandleEetDocumentMenuOpened(this IEetDocumentActivity activity, IMenu menu)
    {
        // A menu without the send entry is skipped through the null-conditional call.
        menu.FindItem(Resource.Id.action_document_send_eet)?.SetVisible(MPohodaEetClient.CanSendToEet(activity.ViewModel.Data));
    }

    public static bool HandleEetDocumentOptionsItemSelected<TEetDocument>(this IEetDocumentActivity activity, IMenuItem item) where TEetDocument : class, IEetDocument, new()
    {
        // Pairs the selected id with the print id in a tuple. The first case matches print and the
        // second matches send; any other id returns false so the caller can try its own handling.
        switch ((Item: item.ItemId, Id: Resource.Id.action_document_eet_print))
        {
            case var expression when expression.Item == expression.Id:
                activity.ViewModel.PrintDocumentWithEetViewModelService<TEetDocument>();
                return true;
            case var expression when expression.Item == Resource.Id.action_document_send_eet:
                activity.ViewModel.SendToEetWithEetViewModelService<TEetDocument>();
                return true;
            default:
                return false;
        }
    }
}
