// Stands in for MvvmCross: base class that raises PropertyChanged (after an overridable
// interception) and runs work on the main thread through the registered dispatcher.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public abstract class MvxNotifyPropertyChanged : IMvxNotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
            => RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (!(body is MemberExpression member))
            {
                throw new ArgumentException("The expression must name a property", nameof(property));
            }
            return RaisePropertyChanged(member.Member.Name);
        }

        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            if (InterceptRaisePropertyChanged(changedArgs) != MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
            {
                // Handlers run on the calling thread, and the task is already complete. MvvmCross
                // instead raises through the main-thread dispatcher when its setting to always
                // raise on the user interface thread is on, which it is by default.
                PropertyChanged?.Invoke(this, changedArgs);
            }
            return Task.CompletedTask;
        }

        /// <summary>An empty property name tells listeners that every property changed.</summary>
        public Task RaiseAllPropertiesChanged() => RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));

        protected virtual MvxInpcInterceptionResult InterceptRaisePropertyChanged(PropertyChangedEventArgs changedArgs)
            => MvxInpcInterceptionResult.NotIntercepted;

        /// <summary>Stores the value and raises the change when it differs; returns whether it did.</summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
            => InvokeOnMainThreadAsync(action, maskExceptions);

        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (Mvx.IoCProvider.TryResolve(out IMvxMainThreadAsyncDispatcher dispatcher))
            {
                return dispatcher.ExecuteOnMainThreadAsync(action, maskExceptions);
            }

            action();
            return Task.CompletedTask;
        }
    }
}
