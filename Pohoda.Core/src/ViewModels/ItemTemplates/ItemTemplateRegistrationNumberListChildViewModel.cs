/*
 * Shows the registration number rows that belong to the parent item template. LoadListAsync
 * fetches those rows from the resolved RegistrationNumberService only when the registration number
 * feature is supported, and ShouldShowOnlyAvailable filters the request. The toggle command and
 * parent data changes both cancel the previous load token before starting a load with a fresh one.
 * Sorting, searching, actions, selection and deletion do nothing here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Pohoda.Core.DataModels;
using Pohoda.Core.DataTypes;
using Pohoda.Core.EntityService.Services;
using Pohoda.Core.Util;
using Pohoda.Core.ViewModels.Messaging;
using static Pohoda.Core.ViewModels.Messaging.AppMessages;

namespace Pohoda.Core.ViewModels.ItemTemplates
{
    public class ItemTemplateRegistrationNumberListChildViewModel : ListChildViewModelBase<ItemTemplateViewModel, ItemTemplate, RegistrationNumberGridRow, NavigationParentItemDetail>
    {
        /// <summary>
        /// Starts as true, so the first load asks only for available numbers.
        /// </summary>
        private bool shouldShowOnlyAvailable = true;
        public override string Title => SharedStrings.ItemTemplateRegistrationNumbers;
        public bool IsShowOnlyAvailableRowVisible => AppFeatureDetection.AreRegistrationNumbersSupported;

        public bool ShouldShowOnlyAvailable
        {
            get => this.shouldShowOnlyAvailable;
            set
            {
                // An unchanged value returns early, so no change notification is raised. Setting
                // the value does not reload the list by itself, because ShowOnlyAvailableCommand
                // does that.
                if (this.shouldShowOnlyAvailable == value)
                    return;

                this.shouldShowOnlyAvailable = value;
                RaisePropertyChanged(nameof(ShouldShowOnlyAvailable));
            }
        }

        /// <summary>
        /// Each read of this property builds a new command object.
        /// </summary>
        public IMvxAsyncCommand ShowOnlyAvailableCommand => new MvxAsyncCommand(async () =>
        {
            // Cancelling the old source first tells a load that is still running to stop before
            // the new one begins.
            LoadListCancellationToken?.Cancel();
            LoadListCancellationToken = new CancellationTokenSource();
            await LoadListAsync(LoadListCancellationToken.Token);
        });

        public override void HandleDataChange(ParentDataChanged message)
        {
            LoadListCancellationToken?.Cancel();
            LoadListCancellationToken = new CancellationTokenSource();
            LoadList(LoadListCancellationToken.Token);
        }

        /// <summary>
        /// A row counts as owned when its ItemTemplateGuid equals the parent's EntityId.
        /// </summary>
        protected override bool CheckItemOwnership(RegistrationNumberGridRow item)
            => item.ItemTemplateGuid == Parent.EntityId;

        protected override void Resort()
        {
        }

        public override void SearchFilter(string keyword)
        {
        }

        public override List<string> GetActionList(RegistrationNumberGridRow item)
            => new List<string>() { };

        protected override async Task LoadListAsync(CancellationToken token)
        {
            if (IsShowOnlyAvailableRowVisible)
            {
                var results = await Mvx.IoCProvider.Resolve<RegistrationNumberService>()
                    .GetAllByItemTemplateGuidAsync(Parent!.EntityId, ShouldShowOnlyAvailable, token);

                this.Items = new MvxObservableCollection<RegistrationNumberGridRow>(results);
            }

            // When the feature is off, Items is not replaced, so this reflects the collection
            // already in place.
            IsListEmpty = Items.Count == 0;
        }

        protected override Task ItemSelectedAction(RegistrationNumberGridRow item) => Task.CompletedTask;

        /// <summary>
        /// Only a change of Name counts as an order change.
        /// </summary>
        protected override bool CheckItemOrderChange(RegistrationNumberGridRow oldItem, RegistrationNumberGridRow newItem) =>
            !oldItem.Name.Equals(newItem.Name);

        public override Task DeleteItem(RegistrationNumberGridRow item, CancellationToken token) => Task.CompletedTask;
    }
}
