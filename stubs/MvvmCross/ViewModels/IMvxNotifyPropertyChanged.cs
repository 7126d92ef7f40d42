// Stands in for MvvmCross: an object that raises property-changed notifications.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        Task RaisePropertyChanged(string whichProperty);

        Task RaisePropertyChanged<T>(Expression<Func<T>> property);

        Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs);

        Task RaiseAllPropertiesChanged();
    }
}
