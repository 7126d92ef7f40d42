// Stand-in for MvvmCross.Binding.Bindings.Target: what a binding sets on its target view and hears
// back from it (IMvxTargetBinding, MvxTargetBinding, MvxConvertingTargetBinding, and the reflection
// binding of a plain property, two-way where the target has a "<Property>Changed" event).
using System;
using System.Reflection;

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value) { Value = value; }

        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }
        MvxBindingMode DefaultMode { get; }
        void SetValue(object value);
        void SubscribeToEvents();
        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        readonly WeakReference target;

        protected MvxTargetBinding(object target) { this.target = new WeakReference(target); }

        protected object Target => target.Target;

        public abstract Type TargetType { get; }
        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;
        public abstract void SetValue(object value);
        public virtual void SubscribeToEvents() { }

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        protected virtual void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing) { }
    }

    public abstract class MvxTargetBinding<TTarget, TValue> : MvxTargetBinding where TTarget : class
    {
        protected MvxTargetBinding(TTarget target) : base(target) { }

        protected new TTarget Target => (TTarget)base.Target;
        public override Type TargetType => typeof(TValue);

        public override void SetValue(object value)
        {
            if (Target != null)
                SetValue(value is TValue typed ? typed : default);
        }

        protected abstract void SetValue(TValue value);
    }

    /// <summary>Sets the value unless the view itself is what changed it; a change that the view raises while it is set is not sent back.</summary>
    public abstract class MvxConvertingTargetBinding : MvxTargetBinding
    {
        bool isUpdatingSource;
        bool isUpdatingTarget;

        protected MvxConvertingTargetBinding(object target) : base(target) { }

        public override void SetValue(object value)
        {
            var target = Target;
            // While the view's own change is being sent to the source, every incoming value is
            // dropped here. MvvmCross first converts the value and drops it only when it equals
            // the value being sent, so a different value from the source still reaches the view.
            if (target == null || isUpdatingSource || ShouldSkipSetValueForViewSpecificReasons(target, value))
                return;
            isUpdatingTarget = true;
            try
            {
                SetValueImpl(target, value);
            }
            finally
            {
                isUpdatingTarget = false;
            }
        }

        protected virtual bool ShouldSkipSetValueForViewSpecificReasons(object target, object value) => false;

        protected abstract void SetValueImpl(object target, object value);

        protected override void FireValueChanged(object newValue)
        {
            if (isUpdatingTarget)
                return;
            isUpdatingSource = true;
            try
            {
                base.FireValueChanged(newValue);
            }
            finally
            {
                isUpdatingSource = false;
            }
        }
    }

    public abstract class MvxConvertingTargetBinding<TTarget, TValue> : MvxConvertingTargetBinding where TTarget : class
    {
        protected MvxConvertingTargetBinding(TTarget target) : base(target) { }

        protected new TTarget Target => (TTarget)base.Target;
        public override Type TargetType => typeof(TValue);

        protected sealed override void SetValueImpl(object target, object value) => SetValueImpl((TTarget)target, (TValue)MvxValueCoercion.Coerce(value, typeof(TValue)));

        protected abstract void SetValueImpl(TTarget target, TValue value);
    }

    /// <summary>A plain property of the target, two-way where the target raises "&lt;Property&gt;Changed".</summary>
    public class MvxPropertyInfoTargetBinding : MvxConvertingTargetBinding
    {
        readonly PropertyInfo property;
        EventInfo changed;
        Delegate handler;

        public MvxPropertyInfoTargetBinding(object target, PropertyInfo property) : base(target) { this.property = property; }

        public override Type TargetType => property.PropertyType;
        public override MvxBindingMode DefaultMode => property.DeclaringType.GetEvent(property.Name + "Changed") != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            if (property.CanWrite)
                property.SetValue(target, MvxValueCoercion.Coerce(value, property.PropertyType));
        }

        public override void SubscribeToEvents()
        {
            var target = Target;
            changed = target?.GetType().GetEvent(property.Name + "Changed");
            if (changed == null)
                return;
            var invoke = changed.EventHandlerType.GetMethod("Invoke");
            var parameters = Array.ConvertAll(invoke.GetParameters(), p => System.Linq.Expressions.Expression.Parameter(p.ParameterType, p.Name));
            var fire = System.Linq.Expressions.Expression.Call(System.Linq.Expressions.Expression.Constant(this), typeof(MvxPropertyInfoTargetBinding).GetMethod(nameof(OnTargetChanged), BindingFlags.NonPublic | BindingFlags.Instance));
            handler = System.Linq.Expressions.Expression.Lambda(changed.EventHandlerType, fire, parameters).Compile();
            changed.AddEventHandler(target, handler);
        }

        void OnTargetChanged()
        {
            var target = Target;
            if (target != null)
                FireValueChanged(property.GetValue(target));
        }

        protected override void Dispose(bool isDisposing)
        {
            var target = Target;
            if (isDisposing && changed != null && target != null)
                changed.RemoveEventHandler(target, handler);
            base.Dispose(isDisposing);
        }
    }

    /// <summary>Plain conversions between a bound value and the property's type, and MvvmCross's platform-neutral
    /// visibility and colour as Android's.</summary>
    public static class MvxValueCoercion
    {
        public static object Coerce(object value, Type type)
        {
            if (value == null)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(string))
                return value.ToString();
            // MvvmCross's own value conversion is platform-neutral and knows no Android type. This
            // stub also turns a bool or an MvxVisibility into ViewStates, and a
            // System.Drawing.Color into Android's colour, on every binding that goes through it.
            if (underlying == typeof(Android.Views.ViewStates) && value is bool visible)
                return visible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            if (underlying == typeof(Android.Views.ViewStates) && value is MvvmCross.UI.MvxVisibility visibility)
                return visibility == MvvmCross.UI.MvxVisibility.Visible ? Android.Views.ViewStates.Visible
                    : visibility == MvvmCross.UI.MvxVisibility.Hidden ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Gone;
            if (underlying == typeof(Android.Graphics.Color) && value is System.Drawing.Color color)
                return new Android.Graphics.Color(color.A, color.R, color.G, color.B);
            if (underlying.IsEnum)
                return value is string name ? Enum.Parse(underlying, name) : Enum.ToObject(underlying, value);
            // A bool target goes through Convert.ChangeType here, so the text "1" throws a
            // FormatException. MvvmCross's own conversion reads a value for a bool target with
            // ConvertToBooleanCore instead.
            if (value is IConvertible)
                return Convert.ChangeType(value, underlying, System.Globalization.CultureInfo.CurrentCulture);
            return value;
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    using System.Collections.Generic;

    public interface IMvxTargetBindingFactoryRegistry
    {
        void AddOrOverwrite(Type type, string name, Func<object, IMvxTargetBinding> factory);
        bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding);
    }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator) where TView : class =>
            registry.AddOrOverwrite(typeof(TView), customName, target => creator((TView)target));
    }

    /// <summary>Custom bindings by view type and name; otherwise the target's own property.</summary>
    public class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly Dictionary<(Type, string), Func<object, IMvxTargetBinding>> factories = new Dictionary<(Type, string), Func<object, IMvxTargetBinding>>();

        public void AddOrOverwrite(Type type, string name, Func<object, IMvxTargetBinding> factory) => factories[(type, name)] = factory;

        public bool TryCreateBinding(object target, string targetName, out IMvxTargetBinding binding)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
                if (factories.TryGetValue((type, targetName), out var factory))
                {
                    binding = factory(target);
                    return true;
                }
            foreach (var pair in factories)
                if (pair.Key.Item1.IsInterface && pair.Key.Item2 == targetName && pair.Key.Item1.IsInstanceOfType(target))
                {
                    binding = pair.Value(target);
                    return true;
                }
            // The most derived property of that name (a view may hide its base's, as a spinner's SelectedItem does).
            System.Reflection.PropertyInfo property = null;
            for (var type = target.GetType(); property == null && type != null; type = type.BaseType)
                property = type.GetProperty(targetName, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
            binding = property == null ? null : new MvxPropertyInfoTargetBinding(target, property);
            return binding != null;
        }
    }
}
