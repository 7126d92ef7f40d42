/*
 * Shows a business partner's documents in a filterable recycler list that loads more pages as the
 * user scrolls. AdditionalViewCreation sets up the list with a divider and sticky section headers,
 * turns off the adapter's item menu and attaches a scroll listener. Each change of the last
 * visible position goes to LoadNextWhenNeeded, which asks the view model for the next page when
 * the list is not fully loaded and the position is near the end of the loaded items. A flag
 * guarded by a lock lets only one page request run at a time.
 */
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Pohoda.Core.DataModels;
using Pohoda.Core.Filters.AgendaFilterModels;
using Pohoda.Core.ViewModels.BusinessPartners;
using Pohoda.Core.ViewModels.Messaging;
using Pohoda.Droid.Widgets;
using System.Threading.Tasks;

namespace Pohoda.Droid.Views.Fragments.BusinessPartners
{
    [Register("pohoda.droid.views.fragments.businesspartners.BusinessPartnerDocumentListChildFragment")]
    public class BusinessPartnerDocumentListChildFragment : FilterableListChildFragment<BusinessPartner, BusinessPartnerDocumentListChildViewModel, BusinessPartnerViewModel, DocumentAddressInitParameters, IDocument, BusinessPartnerDocumentListAgendaFilterModel>
    {
        private MvxRecyclerViewWithMenu recyclerView;
        private LinearLayoutManager layoutManager;
        private StickyHeaderDecoration stickyHeaderDecoration;
        private object isLoadingLock = new object();
        /// <summary>
        /// With 100 loaded items, positions from 75 onward request the next page. A smaller value
        /// starts loading later.
        /// </summary>
        public const int LoadThreshold = 25;

        /// <summary>
        /// True while a page request is running. It is read and written only under isLoadingLock.
        /// </summary>
        private bool isLoading;

        protected override int LayoutId => Resource.Layout.fragment_business_partner_document_list_child;

        protected override bool IsFilterable => true;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.HasOptionsMenu = true;
        }

        protected override void AdditionalViewCreation(View view)
        {
            base.AdditionalViewCreation(view);

            this.recyclerView = view.FindViewById<MvxRecyclerViewWithMenu>(Resource.Id.recyclerView);
            this.recyclerView.HasFixedSize = true;

            this.layoutManager = new LinearLayoutManager(this.Activity);
            this.recyclerView.SetLayoutManager(this.layoutManager);

            this.recyclerView.AddItemDecoration(new SimpleDividerItemDecor(this.Activity));
            this.stickyHeaderDecoration = new StickyHeaderDecoration(this.recyclerView.Adapter as MvxRecyclerViewAdapterWithMenu, this.ViewModel.ListSectionInfoProvider, false);
            this.recyclerView.AddItemDecoration(this.stickyHeaderDecoration);

            if (this.recyclerView.Adapter is MvxRecyclerViewAdapterWithMenu adapter)
            {
                //disable whole menu handling for this fragment's list view
                adapter.MenuEnabled = false;

                ListOnScrollListener scrollListener = new ListOnScrollListener(this.layoutManager);
                scrollListener.LastVisibleItemChanged += (object _, int position) =>
                {
                    this.LoadNextWhenNeeded(position);
                };

                this.recyclerView.AddOnScrollListener(scrollListener);
            }
        }

        /// <summary>
        /// Connects the synchronous scroll event to the async check, because the event handler
        /// cannot await it.
        /// </summary>
        private async void LoadNextWhenNeeded(int position)
        {
            await LoadNextWhenNeededAsync(position);
        }

        private async Task LoadNextWhenNeededAsync(int position)
        {
            if (this.ViewModel == null)
            {
                return;
            }

            if (this.ViewModel.IsListFullyLoaded)
            {
                return;
            }

            if (this.ShouldLoadNext(position))
            {
                await this.LoadNextAsync();
            }
        }

        private async Task LoadNextAsync()
        {
            // The flag is set under the lock, and the lock is released before awaiting because a
            // lock cannot span an await. A second call made while a page is loading returns at
            // once.
            lock (this.isLoadingLock)
            {
                if (this.isLoading)
                {
                    return;
                }

                this.isLoading = true;
            }

            try
            {
                await this.ViewModel.LoadNextAsync();
            }
            finally
            {
                // The flag is reset in finally, so a failed request does not block every later
                // load.
                lock (this.isLoadingLock)
                {
                    this.isLoading = false;
                }
            }
        }

        protected virtual bool ShouldLoadNext(int position)
        {
            return position >= (this.ViewModel.GetCount() - LoadThreshold);
        }

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // Cached headers are dropped so they are built again for the new configuration.
            this.stickyHeaderDecoration.ClearHeaderCache();
        }
    }
}
