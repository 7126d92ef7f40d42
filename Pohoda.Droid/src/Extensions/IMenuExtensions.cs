/*
 * Adds two kinds of items to an Android options menu. One is a search box whose query text is
 * bound through MvvmCross to the Keyword of a searchable view model. The others are entity action
 * items whose clicks run an action's async delegate. Before an action runs, the synchronization
 * checker resolved from the IoC container is asked whether a synchronization is in progress for
 * that action, and if so the click does nothing.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.Widget;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using Pohoda.Core.Services.EntityActionMenuProviders.Common;
using Pohoda.Core.Services.SynchronizationChecker;
using Pohoda.Core.ViewModels;
using Pohoda.Droid.Converters;
using Pohoda.Droid.Services;
using Pohoda.Droid.Widgets;
using CoreSharedStrings = Pohoda.Core.SharedStrings;

namespace Pohoda.Droid.Extensions
{
    public static class IMenuExtensions
    {
        public static void CreateSearchMenuItem(this IMenu menu, MvxFragment fragment = null)
        {
            // The menu must already contain the action_search item with a SearchView as its action
            // view. If it does not, the null-conditional chain yields null and the method returns
            // without binding.
            SearchView searchView = menu.FindItem(Resource.Id.action_search)?.ActionView?.JavaCast<SearchView>();
            if (searchView == null)
            {
                return;
            }
            // set hint
            searchView.QueryHint = CoreSharedStrings.ListActionSearch;

            // set binding
            IMvxBindingContextOwner owner = fragment;
            // The binding owner is the given fragment. When no fragment is passed, it falls back
            // to the current top activity, so that activity's view model must implement
            // ISearchableViewModel for the Query binding to reach Keyword.
            var set = (owner ?? (IMvxBindingContextOwner)Mvx.IoCProvider.Resolve<ICurrentActivityResolver>().CurrentTopActivity)
                .CreateBindingSet<IMvxBindingContextOwner, ISearchableViewModel>();
            set.Bind(searchView).For("Query").To(vm => vm.Keyword);
            set.Apply();
        }

        public static void CreateMenuItems(this IMenu menu, IEntityActionMenuHolder menuHolder)
        {
            foreach (EntityAction action in menuHolder.Actions)
            {
                // Every item is added with group, id and order all 0, so a click can only be
                // routed by the listener attached below, not by item id.
                IMenuItem menuItem = menu.Add(0, 0, 0, action.Name);
                ActionMenuDroidIconValueConverter.SetIcon(menuItem, action.Name);
                menuItem?.SetOnMenuItemClickListener(
                    new ActionMenuOnClickListener(
                        // trigger command and if any synchronization is now running, do not run the command
                        async () =>
                        {
                            // The check runs on each click rather than when the menu is built, so
                            // an action is blocked only while a synchronization is running at the
                            // moment of the tap.
                            if (Mvx.IoCProvider.Resolve<ISynchronizationCheckerService>().CheckIfSynchronizationInProgress(action.Name))
                            {
                                return;
                            }
                            await action.Action();
                        })
                    );
            }
        }
    }
}
