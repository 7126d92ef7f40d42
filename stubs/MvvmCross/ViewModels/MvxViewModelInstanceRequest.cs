// Stands in for MvvmCross: a request that carries the view model already created by navigation,
// so the presenter binds the view to that instance.
using System;

namespace MvvmCross.ViewModels
{
    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(Type viewModelType) : base(viewModelType)
        {
        }

        public IMvxViewModel ViewModelInstance { get; set; }
    }
}
