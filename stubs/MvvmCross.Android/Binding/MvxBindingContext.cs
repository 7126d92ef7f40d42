// Stand-in for MvvmCross.Binding.BindingContext's binding context: the view model a view is bound to
// (DataContext) and the bindings made against it, which follow it when it changes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public interface IMvxUpdateableBinding : IDisposable
    {
        object DataContext { get; set; }
    }

    public interface IMvxBindingContext
    {
        object DataContext { get; set; }
        event EventHandler DataContextChanged;
        void DelayBind(Action action);
        void RegisterBinding(object target, IMvxUpdateableBinding binding);
        void ClearBindings(object target);
        void ClearAllBindings();
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        readonly List<(object Target, IMvxUpdateableBinding Binding)> bindings = new List<(object, IMvxUpdateableBinding)>();
        readonly List<Action> delayedActions = new List<Action>();
        object dataContext;

        public MvxBindingContext() { }
        public MvxBindingContext(object dataContext) { this.dataContext = dataContext; }

        public event EventHandler DataContextChanged;

        public object DataContext
        {
            get => dataContext;
            set
            {
                if (ReferenceEquals(dataContext, value))
                    return;
                dataContext = value;
                OnDataContextChanged();
            }
        }

        protected virtual void OnDataContextChanged()
        {
            var delayed = delayedActions.ToArray();
            delayedActions.Clear();
            foreach (var action in delayed)
                action();
            foreach (var binding in bindings.ToArray())
                binding.Binding.DataContext = dataContext;
            DataContextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Runs now when there is a data context, otherwise when one is set.</summary>
        public virtual void DelayBind(Action action)
        {
            if (dataContext != null)
                action();
            else
                delayedActions.Add(action);
        }

        public virtual void RegisterBinding(object target, IMvxUpdateableBinding binding)
        {
            bindings.Add((target, binding));
            binding.DataContext = dataContext;
        }

        public virtual void ClearBindings(object target)
        {
            foreach (var binding in bindings.FindAll(b => ReferenceEquals(b.Target, target)))
            {
                binding.Binding.Dispose();
                bindings.Remove(binding);
            }
        }

        public virtual void ClearAllBindings()
        {
            foreach (var binding in bindings)
                binding.Binding.Dispose();
            bindings.Clear();
            delayedActions.Clear();
        }
    }

    /// <summary>A binding context whose data context changes are applied on the thread pool's next turn.</summary>
    public class MvxTaskBasedBindingContext : MvxBindingContext, IDisposable
    {
        public void Dispose() => ClearAllBindings();

        public MvxTaskBasedBindingContext() { }
        public MvxTaskBasedBindingContext(object dataContext) : base(dataContext) { }

        public bool RunSynchronously { get; set; } = true;

        protected override void OnDataContextChanged()
        {
            if (RunSynchronously)
                base.OnDataContextChanged();
            else
                Task.Run(() => base.OnDataContextChanged());
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner) where TOwner : class, IMvxBindingContextOwner =>
            new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);

        public static void DelayBind(this IMvxBindingContextOwner owner, Action action) => owner.BindingContext.DelayBind(action);

        public static void ClearAllBindings(this IMvxBindingContextOwner owner) => owner.BindingContext?.ClearAllBindings();

        public static object DataContext(this IMvxBindingContextOwner owner) => owner.BindingContext?.DataContext;
    }
}
