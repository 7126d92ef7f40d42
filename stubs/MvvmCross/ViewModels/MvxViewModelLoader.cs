// Stands in for MvvmCross: builds view models by constructor injection, then restores saved
// state, hands over the parameter (Prepare) and starts Initialize.
using System;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        private readonly IMvxIoCProvider iocProvider;

        public MvxViewModelLoader(IMvxIoCProvider iocProvider)
        {
            this.iocProvider = iocProvider;
        }

        /// <summary>
        /// This stub ignores navigationArgs in both overloads. MvvmCross reads its Cancel flag and
        /// stops before Initialize when it is set.
        /// </summary>
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs)
        {
            var viewModel = Construct(request);
            RunLifecycle(viewModel, savedState, () => { });
            return viewModel;
        }

        public IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs)
        {
            var viewModel = Construct(request);
            if (!(viewModel is IMvxViewModel<TParameter> withParameter))
            {
                throw new MvxException("View model {0} does not take a parameter of type {1}",
                    request.ViewModelType.FullName, typeof(TParameter).FullName);
            }

            RunLifecycle(viewModel, savedState, () => withParameter.Prepare(param));
            return viewModel;
        }

        private IMvxViewModel Construct(MvxViewModelRequest request)
        {
            try
            {
                return (IMvxViewModel)iocProvider.IoCConstruct(request.ViewModelType);
            }
            catch (Exception e)
            {
                throw e.MvxWrap("Failed to construct view model {0}", request.ViewModelType.FullName);
            }
        }

        private static void RunLifecycle(IMvxViewModel viewModel, IMvxBundle savedState, Action prepareWithParameter)
        {
            if (savedState != null)
            {
                viewModel.ReloadState(savedState);
            }

            viewModel.Prepare();
            prepareWithParameter();
            viewModel.InitializeTask = viewModel.Initialize();
        }
    }
}
