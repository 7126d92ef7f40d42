/*
 * Issue slip list screen whose status filter is an observable collection of status combo items.
 * When the collection is replaced or its contents change, the current contents are copied into the
 * filter model's status list and the list is reloaded. This keeps the filter model matching what
 * the collection holds.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Pohoda.Core.DataModels.GeneralListItems;
using Pohoda.Core.DataModels.DocumentItems;
using Pohoda.Core.DataModels.Documents;
using Pohoda.Core.Filters.AgendaFilterModels;

namespace Pohoda.Core.ViewModels.Documents.IssueSlips
{
    
    public class IssueSlipListViewModel : DocumentListViewModelBase<
        IssueSlip,
        IssueSlipItem,
        IssueSlipAgendaFilterModel
    >
    {
        public override string Title => SharedStrings.IssueSlipListTitle;
        
        private ObservableCollection<IssueSlipStatusComboItem> issueSlipStatusEnumList;
        public ObservableCollection<IssueSlipStatusComboItem> IssueSlipStatusEnumList
        {
            get
            {
                // Built on first read from all status values. This first build neither touches the
                // filter model nor reloads.
                if (issueSlipStatusEnumList != null)
                {
                    return issueSlipStatusEnumList;
                }
                
                issueSlipStatusEnumList = new ObservableCollection<IssueSlipStatusComboItem>(IssueSlipStatusComboItem.Values);
                issueSlipStatusEnumList.CollectionChanged += IssueSlipStatusEnumListCollectionChanged;
                
                return issueSlipStatusEnumList;
            }
            set
            {
                // Null and the same instance are ignored.
                if (value == null)
                    return;

                if (issueSlipStatusEnumList == value)
                    return;

                // The old collection's handler is detached before the new one is attached, so a
                // discarded collection no longer triggers reloads.
                if (issueSlipStatusEnumList != null)
                {
                    issueSlipStatusEnumList.CollectionChanged -= IssueSlipStatusEnumListCollectionChanged;
                }
                
                issueSlipStatusEnumList = value;
                issueSlipStatusEnumList.CollectionChanged += IssueSlipStatusEnumListCollectionChanged;
                
                FilterModel.IssueSlipStatusList = value.ToList();

                // Paging restarts at the first record because the filter set has changed.
                this.Skip = 0;
                LoadList();
            }
        }

        /// <summary>
        /// Runs when statuses are added to, removed from or reset in the collection currently held.
        /// </summary>
        private async void IssueSlipStatusEnumListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FilterModel.IssueSlipStatusList = IssueSlipStatusEnumList.ToList();
            await LoadListAsync();
        }
    }
}
