// Stands in for MvvmCross: an observable collection that can add many items at once and raises its
// changes on the main thread, through the registered main-thread dispatcher.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public class MvxObservableCollection<T> : ObservableCollection<T>
    {
        public MvxObservableCollection()
        {
        }

        public MvxObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        /// <summary>Adds the items and raises one reset notification for them all.</summary>
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var added = false;
            foreach (var item in items)
            {
                Items.Add(item);
                added = true;
            }

            if (!added)
            {
                return;
            }

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e) => InvokeOnMainThread(() => base.OnCollectionChanged(e));

        protected override void OnPropertyChanged(PropertyChangedEventArgs e) => InvokeOnMainThread(() => base.OnPropertyChanged(e));

        private static void InvokeOnMainThread(Action action)
        {
            if (Mvx.IoCProvider.TryResolve(out IMvxMainThreadAsyncDispatcher dispatcher))
            {
                dispatcher.ExecuteOnMainThreadAsync(action);
                return;
            }

            action();
        }
    }
}
