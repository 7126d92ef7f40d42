/*
 * Tracks the current root view model. The constructor collects creatable types in the app assembly
 * that carry RootViewModelAttribute. After Register, each navigation to one of those types calls
 * OnClosed on the previous root before storing the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;
using ServiceStack;

namespace Pohoda.Core.ViewModels
{
    public class CloseViewModelNavigationHandler
    {
        public static CloseViewModelNavigationHandler Instance;

        private readonly HashSet<Type> rootViewModelTypeSet;
        private IViewModel currentRootViewModel;

        public CloseViewModelNavigationHandler()
        {
            rootViewModelTypeSet = typeof(App).GetTypeInfo()
                .Assembly
                .CreatableTypes()
                .Where(t => t.HasAttribute<RootViewModelAttribute>())
                .ToHashSet();
        }

        public void Register()
        {
            // Exposes this instance statically. Calling Register twice subscribes the handler
            // twice.
            Instance = this;
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().WillNavigate += OnBeforeNavigate;
        }

        private void OnBeforeNavigate(object sender, IMvxNavigateEventArgs args)
        {
            if (!(args.ViewModel is IViewModel viewModel)) return;

            // Matches on the exact runtime type. Navigating to a new instance of the same root
            // type still closes the old instance.
            if (rootViewModelTypeSet.Contains(viewModel.GetType()))
            {
                currentRootViewModel?.OnClosed();
                currentRootViewModel = viewModel;
            }
        }
    }
}
