/*
 * List screen of EET document info records, shown in the container of the root view model's host
 * activity. The options menu shows the send-to-EET submenu only when the EET client reports that
 * sending is possible. The send-all item asks the view model to send every document unless a
 * synchronization is running. The filter item opens a dialog with a header and one checkable row
 * per EET status, each row carrying its status icon; tapping a row toggles that status in the view
 * model's filter and flips the row's check state.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using Java.Lang;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.ViewModels;
using Pohoda.Core.ViewModels.Documents;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Converters;
using Pohoda.Droid.Extensions;
using Pohoda.Droid.Helpers;
using Pohoda.Droid.Widgets;

namespace Pohoda.Droid.Views.Fragments.Documents
{
    [MvxFragmentPresentation(
       ActivityHostViewModelType = typeof(RootViewModel),
       FragmentContentId = Resource.Id.container)]
    [Register("pohoda.droid.views.fragments.documents.EetDocumentInfoListFragment")]
    public class EetDocumentInfoListFragment : ListFragment<EetDocumentInfo, EetDocumentInfoListViewModel, NavigationParentItemDetail>
    {
        protected override int FragmentId => Resource.Layout.fragment_eetdocumentinfo_list;

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.eetdocumentinfolist, menu);

            // Visibility is decided each time the menu is created, from the static check on the
            // EET client.
            var sendToEetMenuItem = menu.FindItem(Resource.Id.menu_send_to_eet);
            sendToEetMenuItem?.SetVisible(Core.Eet.MPohodaEetClient.CanSendToEet());

            menu.FindItem(Resource.Id.send_all_to_eet)?.SetTitle(Core.SharedStrings.SendAllDocumentsToEet);

            // Search menu item
            var searchMenuItem = menu.CreateSearchMenuItem(this);
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.filter:
                    ShowFilterMenu();
                    return false;

                case Resource.Id.send_all_to_eet:
                    // When the view model reports a synchronization in progress, send-all is
                    // skipped.
                    if (ViewModel.CheckIfSynchronizationInProgress(Core.SharedStrings.SendAllDocumentsToEet))
                    {
                        return false;
                    }
                    ViewModel.HandleSendAllToEet();

                    return false;

                case Resource.Id.menu_send_to_eet:
                    // Opening the submenu checks again whether sending is allowed, so the send-all
                    // item reflects the state at the time of opening and not the state when the
                    // menu was built.
                    item.SubMenu?.FindItem(Resource.Id.send_all_to_eet)?.SetVisible(Core.Eet.MPohodaEetClient.CanSendToEet());
                    return false;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// The host activity must be MainActivity, because of the cast. The two using scopes
        /// disable the menu and show a progress indicator only while the filter items load and the
        /// dialog is built; both end as soon as the dialog is shown, not when it closes.
        /// </summary>
        private async void ShowFilterMenu()
        {
            using (((MainActivity)Activity).DoWithMenuDisabled())
            using (ViewModel.DoWithProgressIndicator(Core.SharedStrings.LoadingDataText))
            {
                var eetStatusIconConverter = new DocumentEetStatusIconValueConverter();

                var filterItems = new List<object>
                {
                    new FilterAdapter.FilterDivider
                    {
                        Text = Core.SharedStrings.FilterEetDocumentEetStatus
                    }
                };

                // Select is lazy, so the rows are created when AddRange enumerates them. Each
                // row's handler captures its own status s, so a tap toggles only that status.
                var filterItemsForEetStatusFilterItems = (await ViewModel.GetEetStatusFilterItems())
                    .Select(s =>
                        new FilterAdapter.FilterItem
                        {
                            Event = (object sender, FilterAdapter.FilterItem args) =>
                            {
                                ViewModel.ToggleFilteredEetStatus(s.EetStatus);
                                args.Checked = !args.Checked;
                            },
                            Checked = s.IsChecked,
                            Icon = (int)eetStatusIconConverter.Convert(s.EetStatus, typeof(int), null, CultureInfo.CurrentCulture),
                            Text = s.Text
                        });


                filterItems.AddRange(filterItemsForEetStatusFilterItems);

                // Filter dialog
                var builder = MaterialHelper.GetDialogBuilder(Activity);
                builder.SetTitle(Core.SharedStrings.Filter);

                // Zobrazit v dialogu položky filtru
                var view = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.dialog_filter, null);
                builder.SetView(view);
                builder.SetCancelable(true);
                // The list view is looked up through the dialog after Show and then filled. If it
                // is not found, the null-conditional calls skip setup and the dialog appears
                // without items.
                var alert = builder.Show();
                var recyclerView = alert.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.collection);
                recyclerView?.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(Activity));
                recyclerView?.SetAdapter(new FilterAdapter(filterItems));
            }
        }
    }
}
