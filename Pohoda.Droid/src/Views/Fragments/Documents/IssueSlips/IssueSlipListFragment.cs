/*
 * Issue slip list screen that adds a status filter to the generic document list. The filter action
 * opens a dialog that lists three status toggles under a heading. Each toggle starts checked from
 * the view model's IssueSlipStatusEnumList, and each tap adds or removes that status there.
 */
namespace Pohoda.Droid.Views.Fragments.Documents.IssueSlips;

using MvvmCross.Platforms.Android.Presenters.Attributes;
using System.Collections.Generic;
using Android.Views;
using Pohoda.Core;
using Pohoda.Core.Constants;
using Pohoda.Core.DataModels.Enums;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents.IssueSlips;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;
using Android.Runtime;

/// <summary>
/// Shown inside the content_frame container of the activity that presents RootViewModel.
/// </summary>
[MvxFragmentPresentation(typeof(RootViewModel), Resource.Id.content_frame)]
[Register("pohoda.droid.views.fragments.documents.issueslips.IssueSlipListFragment")]
public class IssueSlipListFragment : DocumentListFragment<Core.DataModels.Documents.IssueSlip, Core.DataModels.DocumentItems.IssueSlipItem, IssueSlipListViewModel, Core.Filters.AgendaFilterModels.IssueSlipAgendaFilterModel>
{
    /// <summary>
    /// Catches the filter action and opens the dialog here, without calling the base; every other
    /// item falls through to the base handler.
    /// </summary>
    public override bool OnOptionsItemSelected(IMenuItem item)
    {
        if (item.ItemId == Resource.Id.action_filter_list)
        {
            ShowFilterMenu();
            return false;
        }
        return base.OnOptionsItemSelected(item);
    }

    public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
    {
        base.OnCreateOptionsMenu(menu, inflater);
        inflater.Inflate(Resource.Menu.menu_document_list_with_filter_and_status, menu);
        menu.CreateSearchMenuItem(this);
    }

    private void ShowFilterMenu()
    {
        LogProvider.EventLog.LogEvent(LoggedEvent.CreateWithIdentification($"FilterUsed_IssueSlipStatus"));

        var filterItems = new List<object>
        {
            new FilterAdapter.FilterDivider { Text = SharedStrings.IssueSlipStatus },
            CreateFilterItem(IssueSlipStatusComboItem.Unfinished, Resource.Drawable.ic_filter_unfinished),
            CreateFilterItem(IssueSlipStatusComboItem.PartiallyFinished, Resource.Drawable.ic_filter_partially_finished),
            CreateFilterItem(IssueSlipStatusComboItem.Finished, Resource.Drawable.ic_filter_finished)
        };
        // Declared outside the using block so the shown dialog stays reachable after the builder
        // is disposed.
        AndroidX.AppCompat.App.AlertDialog dialog;
        using (var dialogBuilder = MaterialHelper.GetDialogBuilder(Activity))
        {
            dialogBuilder.SetTitle(SharedStrings.Filter!);
            var dialogView = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.dialog_recyclerview_action, null);
            dialogBuilder.SetView(dialogView);
            dialogBuilder.SetCancelable(true);
            dialog = dialogBuilder.Show();
        }

        // Looked up only after Show, because the dialog builds its content view when shown; the
        // null checks skip list setup if the view is missing.
        var recyclerView = dialog.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.recyclerViewForSelection);
        recyclerView?.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Activity));
        recyclerView?.SetAdapter(new FilterAdapter(filterItems, Resource.Layout.item_filter_list));
    }

    /// <summary>
    /// Checked is read once, when the row is built; each tap then edits the list and flips
    /// args.Checked. Example: with Finished already listed, the row starts checked, and one tap
    /// removes it and unchecks the row.
    /// </summary>
    private FilterAdapter.FilterItem CreateFilterItem(IssueSlipStatusComboItem issueSlipStatusComboItem, int iconId)
    {
        return new FilterAdapter.FilterItem
        {
            Event = (_, args) =>
            {
                AddOrRemoveIssueSlipStatusFromCollection(issueSlipStatusComboItem);
                args.Checked = !args.Checked;
                return;
            },
            Checked = ViewModel.IssueSlipStatusEnumList.Contains(issueSlipStatusComboItem),
            Icon = iconId,
            Text = issueSlipStatusComboItem.Name
        };
    }

    /// <summary>
    /// Toggles membership: a status already in the list is removed, otherwise it is added, so this
    /// path never puts the same status in twice.
    /// </summary>
    private void AddOrRemoveIssueSlipStatusFromCollection(IssueSlipStatusComboItem statusEnum)
    {
        if (ViewModel.IssueSlipStatusEnumList.Contains(statusEnum))
        {
            ViewModel.IssueSlipStatusEnumList.Remove(statusEnum);
        }
        else
        {
            ViewModel.IssueSlipStatusEnumList.Add(statusEnum);
        }
    }
}
