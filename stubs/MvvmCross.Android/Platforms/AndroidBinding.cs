// Stand-in for MvvmCross.Platforms.Android's bindings: the Android binding context that inflates
// layouts and binds each view's "MvxBind" attribute ("Text Name; Visibility IsShown, Converter=Visibility"),
// the target bindings of Android views (two-way Text and Checked), MvxAndroidTargetBinding, and
// WeakSubscribe.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Converters;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }
}

namespace MvvmCross.Platforms.Android.Binding.BindingContext
{
    using MvvmCross.Platforms.Android.Binding.Views;

    public class MvxSimpleLayoutInflaterHolder : IMvxLayoutInflaterHolder
    {
        public MvxSimpleLayoutInflaterHolder(LayoutInflater layoutInflater) { LayoutInflater = layoutInflater; }

        public LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext, IMvxLayoutInflaterHolder
    {
        IMvxLayoutInflaterHolder LayoutInflaterHolder { get; }
        View BindingInflate(int resourceId, ViewGroup viewGroup);
        View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot);
    }

    public class MvxAndroidBindingContext : MvxBindingContext, IMvxAndroidBindingContext
    {
        readonly Context droidContext;
        readonly IMvxLayoutInflaterHolder layoutInflaterHolder;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null) : base(source)
        {
            droidContext = context;
            this.layoutInflaterHolder = layoutInflaterHolder;
        }

        public IMvxLayoutInflaterHolder LayoutInflaterHolder => layoutInflaterHolder ?? new MvxSimpleLayoutInflaterHolder(LayoutInflater.From(droidContext));

        public LayoutInflater LayoutInflater => layoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(droidContext);

        public View BindingInflate(int resourceId, ViewGroup viewGroup) => BindingInflate(resourceId, viewGroup, viewGroup != null);

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup, bool attachToRoot)
        {
            var inflater = LayoutInflater.CloneInContext(droidContext);
            inflater.Factory2 = new BindingFactory(this, inflater);
            MvxAndroidBindingContextHelpers.Inflating.Push(this);
            try
            {
                return inflater.Inflate(resourceId, viewGroup, attachToRoot);
            }
            finally
            {
                MvxAndroidBindingContextHelpers.Inflating.Pop();
            }
        }

        sealed class BindingFactory : Java.Lang.Object, LayoutInflater.IFactory2
        {
            readonly MvxAndroidBindingContext context;
            readonly LayoutInflater inflater;

            internal BindingFactory(MvxAndroidBindingContext context, LayoutInflater inflater)
            {
                this.context = context;
                this.inflater = inflater;
            }

            public View OnCreateView(View parent, string name, Context droidContext, IAttributeSet attrs)
            {
                var view = inflater.CreateView(name, null, attrs);
                if (view is IMvxBindingContextOwner owner && owner.BindingContext == null)
                    owner.BindingContext = new MvxAndroidBindingContext(droidContext, context.layoutInflaterHolder, context.DataContext);
                // Only the MvxBind attribute is read here, and MvxLang attributes are ignored,
                // whereas MvvmCross binds both.
                for (int i = 0; i < attrs.AttributeCount; i++)
                    if (attrs.GetAttributeName(i) == "MvxBind")
                        foreach (var description in MvxBindingDescriptionParser.Parse(attrs.GetAttributeValue(i)))
                            context.RegisterBinding(view, new MvxFullBinding(view, description));
                return view;
            }
        }
    }

    /// <summary>The binding context whose layout is being inflated (the views it makes take it, e.g. a list's adapter).</summary>
    public static class MvxAndroidBindingContextHelpers
    {
        [ThreadStatic] static Stack<IMvxAndroidBindingContext> inflating;

        internal static Stack<IMvxAndroidBindingContext> Inflating => inflating ??= new Stack<IMvxAndroidBindingContext>();

        public static IMvxAndroidBindingContext Current() => Inflating.Count > 0 ? Inflating.Peek() : null;
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup) =>
            ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);

        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup, bool attachToRoot) =>
            ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup, attachToRoot);
    }

    /// <summary>MvvmCross's binding text: "Target Path, Converter=Name, ConverterParameter=Value, Mode=TwoWay, FallbackValue=Value"; several joined by ";".</summary>
    public static class MvxBindingDescriptionParser
    {
        public static IEnumerable<MvxBindingDescription> Parse(string text)
        {
            foreach (var part in text.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                // Commas are split on even inside quotes, so ConverterParameter='a,b' yields "a"
                // and a stray clause "b'" that is ignored, while MvvmCross's parser keeps quoted
                // text whole.
                var clauses = part.Split(',', StringSplitOptions.TrimEntries);
                var head = clauses[0].Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
                var description = new MvxBindingDescription { TargetName = head[0], SourcePath = head.Length > 1 ? head[1] : null };
                for (int i = 1; i < clauses.Length; i++)
                {
                    var pair = clauses[i].Split('=', 2, StringSplitOptions.TrimEntries);
                    var raw = pair.Length > 1 ? pair[1] : null;
                    var value = raw?.Trim('\'', '"');
                    // Keys other than these four, such as CommandParameter, are skipped here,
                    // though MvvmCross's parser accepts them.
                    switch (pair[0])
                    {
                        case "Converter":
                            description.Converter = Mvx.IoCProvider.TryResolve<IMvxValueConverterRegistry>(out var registry) ? registry.Find(value) : null;
                            break;
                        case "ConverterParameter":
                            description.ConverterParameter = Literal(raw);
                            break;
                        case "FallbackValue":
                            description.FallbackValue = value;
                            break;
                        case "Mode":
                            description.Mode = (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), value);
                            break;
                    }
                }
                yield return description;
            }
        }

        /// <summary>A literal as MvvmCross reads it: quoted text, true or false, a whole or decimal number, else the text.</summary>
        static object Literal(string raw)
        {
            if (raw == null || raw.StartsWith('\'') || raw.StartsWith('"'))
                return raw?.Trim('\'', '"');
            if (bool.TryParse(raw, out var flag))
                return flag;
            if (long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole))
                return whole;
            if (double.TryParse(raw, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return number;
            return raw;
        }
    }
}

namespace MvvmCross.Platforms.Android.Binding.Target
{
    /// <summary>A view's binding: the value is set on Android's main thread.</summary>
    public abstract class MvxAndroidTargetBinding : MvxConvertingTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target) { }

        public override void SetValue(object value)
        {
            var looper = global::Android.OS.Looper.MainLooper;
            if (looper.IsCurrentThread || global::Android.OS.Looper.MyLooper() == null)
                base.SetValue(value);
            else
                new global::Android.OS.Handler(looper).Post(() => base.SetValue(value));
        }
    }

    public abstract class MvxAndroidTargetBinding<TTarget, TValue> : MvxAndroidTargetBinding where TTarget : class
    {
        protected MvxAndroidTargetBinding(TTarget target) : base(target) { }

        protected new TTarget Target => (TTarget)base.Target;
        public override Type TargetType => typeof(TValue);

        protected override void SetValueImpl(object target, object value) => SetValueImpl((TTarget)target, (TValue)MvxValueCoercion.Coerce(value, typeof(TValue)));

        protected abstract void SetValueImpl(TTarget target, TValue value);
    }

    /// <summary>A text view's Text, two-way: its text changes go back to the source.</summary>
    public class MvxTextViewTextTargetBinding : MvxAndroidTargetBinding<TextView, string>
    {
        public MvxTextViewTextTargetBinding(TextView target) : base(target) { }

        public override MvxBindingMode DefaultMode => Target is EditText ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        protected override bool ShouldSkipSetValueForViewSpecificReasons(object target, object value) => ((TextView)target).Text == (value?.ToString() ?? string.Empty);

        protected override void SetValueImpl(TextView target, string value) => target.Text = value;

        public override void SubscribeToEvents()
        {
            if (Target != null)
                Target.AfterTextChanged += OnAfterTextChanged;
        }

        void OnAfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e) => FireValueChanged(Target?.Text);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
                Target.AfterTextChanged -= OnAfterTextChanged;
            base.Dispose(isDisposing);
        }
    }

    /// <summary>A compound button's Checked, two-way.</summary>
    public class MvxCompoundButtonCheckedTargetBinding : MvxAndroidTargetBinding<CompoundButton, bool>
    {
        public MvxCompoundButtonCheckedTargetBinding(CompoundButton target) : base(target) { }

        public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

        protected override void SetValueImpl(CompoundButton target, bool value) => target.Checked = value;

        public override void SubscribeToEvents()
        {
            if (Target != null)
                Target.CheckedChange += OnCheckedChange;
        }

        void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) => FireValueChanged(e.IsChecked);

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && Target != null)
                Target.CheckedChange -= OnCheckedChange;
            base.Dispose(isDisposing);
        }
    }
}

namespace MvvmCross.Platforms.Android.WeakSubscription
{
    public static class MvxWeakSubscriptionExtensions
    {
        /// <summary>Adds the handler to the named event; disposing the result removes it.</summary>
        public static IDisposable WeakSubscribe<TSource, TEventArgs>(this TSource source, string eventName, EventHandler<TEventArgs> eventHandler) where TSource : class
        {
            var eventInfo = source.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance)
                ?? throw new ArgumentException("No event " + eventName + " on " + source.GetType().Name);
            var handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, eventHandler.Target, eventHandler.Method);
            // The handler is added as an ordinary strong delegate, so the source keeps the
            // handler's target alive until the result is disposed, unlike MvvmCross, whose weak
            // subscription holds that target only by a weak reference.
            eventInfo.AddEventHandler(source, handler);
            return new Subscription(() => eventInfo.RemoveEventHandler(source, handler));
        }

        sealed class Subscription : IDisposable
        {
            Action unsubscribe;

            internal Subscription(Action unsubscribe) { this.unsubscribe = unsubscribe; }

            public void Dispose()
            {
                unsubscribe?.Invoke();
                unsubscribe = null;
            }
        }
    }
}
