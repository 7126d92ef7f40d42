// Stand-in for MvvmCross.Binding's full binding: follows a property path of the data context
// (watching each step's PropertyChanged; a step may index a dictionary, a list or an object's text indexer,
// "Errors[Password]", "[Send]"),
// converts the value and sets it on the target; in two-way modes a change of the target is converted
// back and set on the source property (a value that does not convert leaves it). A source getter that throws gives the fallback value.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxFullBinding : IMvxUpdateableBinding
    {
        readonly MvxBindingDescription description;
        readonly IMvxTargetBinding targetBinding;
        readonly string[] path;
        readonly INotifyPropertyChanged[] observed;
        readonly object constant;
        object dataContext;
        bool disposed;

        /// <summary>A source that is a literal, as MvvmCross reads them: a number, or a quoted text.</summary>
        static object Literal(string source)
        {
            if (string.IsNullOrEmpty(source))
                return null;
            if (source.Length > 1 && (source[0] == '\'' || source[0] == '"') && source[source.Length - 1] == source[0])
                return source.Substring(1, source.Length - 2);
            if (long.TryParse(source, NumberStyles.Integer, CultureInfo.InvariantCulture, out var whole))
                return whole;
            if (double.TryParse(source, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return number;
            return null;
        }

        public MvxFullBinding(object target, MvxBindingDescription description)
        {
            this.description = description;
            constant = Literal(description.SourcePath);
            path = constant != null || string.IsNullOrEmpty(description.SourcePath) || description.SourcePath == "." ? Array.Empty<string>()
                : Regex.Matches(description.SourcePath, @"[^.\[\]]+|\[[^\]]*\]").Select(m => m.Value.Trim()).ToArray();
            observed = new INotifyPropertyChanged[path.Length];
            var registry = Mvx.IoCProvider.TryResolve<IMvxTargetBindingFactoryRegistry>(out var found) ? found : new MvxTargetBindingFactoryRegistry();
            if (description.TargetName == null || !registry.TryCreateBinding(target, description.TargetName, out targetBinding))
            {
                // As MvvmCross does: a target it cannot bind is reported and left unbound.
                System.Diagnostics.Trace.TraceWarning("MvxBind: no binding target '" + description.TargetName + "' on " + target.GetType().Name);
                targetBinding = null;
                return;
            }
            if (Mode == MvxBindingMode.TwoWay || Mode == MvxBindingMode.OneWayToSource)
            {
                targetBinding.SubscribeToEvents();
                targetBinding.ValueChanged += OnTargetChanged;
            }
        }

        MvxBindingMode Mode => description.Mode == MvxBindingMode.Default ? targetBinding?.DefaultMode ?? MvxBindingMode.OneWay : description.Mode;

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                if (targetBinding == null)
                    return;
                Observe();
                if (Mode != MvxBindingMode.OneWayToSource)
                    UpdateTarget();
            }
        }

        void Observe()
        {
            Unobserve();
            var current = dataContext;
            for (int i = 0; i < path.Length && current != null; i++)
            {
                if (Mode != MvxBindingMode.OneTime && current is INotifyPropertyChanged notifying)
                {
                    observed[i] = notifying;
                    notifying.PropertyChanged += OnSourceChanged;
                }
                current = i + 1 < path.Length ? Step(current, path[i]).Value : null;
            }
        }

        void Unobserve()
        {
            for (int i = 0; i < observed.Length; i++)
            {
                if (observed[i] != null)
                    observed[i].PropertyChanged -= OnSourceChanged;
                observed[i] = null;
            }
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            var step = Array.IndexOf(observed, sender as INotifyPropertyChanged);
            if (step < 0 || (!string.IsNullOrEmpty(e.PropertyName) && e.PropertyName != path[step]))
                return;
            if (step < path.Length - 1)
                Observe();
            UpdateTarget();
        }

        void UpdateTarget()
        {
            if (disposed)
                return;
            var (found, value) = ReadSource();
            if (!found)
            {
                targetBinding.SetValue(description.FallbackValue);
                return;
            }
            if (description.Converter != null)
                value = description.Converter.Convert(value, targetBinding.TargetType, description.ConverterParameter, CultureInfo.CurrentUICulture);
            targetBinding.SetValue(value);
        }

        (bool Found, object Value) ReadSource()
        {
            if (constant != null)
                return (true, constant);
            var current = dataContext;
            foreach (var name in path)
            {
                var (found, value) = Step(current, name);
                if (!found)
                    return (false, null);
                current = value;
            }
            return (dataContext != null || path.Length == 0, current);
        }

        void OnTargetChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (path.Length == 0 || dataContext == null)
                return;
            var owner = dataContext;
            for (int i = 0; i < path.Length - 1 && owner != null; i++)
                owner = Step(owner, path[i]).Value;
            var property = owner == null ? null : PropertyOf(owner, path[path.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            object value;
            try
            {
                value = description.Converter != null
                    ? description.Converter.ConvertBack(e.Value, property.PropertyType, description.ConverterParameter, CultureInfo.CurrentUICulture)
                    : MvxValueCoercion.Coerce(e.Value, property.PropertyType);
            }
            catch (Exception exception) when (exception is FormatException || exception is InvalidCastException || exception is OverflowException)
            {
                // As MvvmCross does: a value that does not convert is reported, and the source is left as it was.
                System.Diagnostics.Trace.TraceWarning("MvxBind: '" + e.Value + "' not set on " + description.SourcePath + ": " + exception.Message);
                return;
            }
            property.SetValue(owner, value);
        }

        /// <summary>One step of the path: a property of the source, or an item of a dictionary or list ("[key]").</summary>
        static (bool Found, object Value) Step(object source, string step)
        {
            if (source != null && step.StartsWith("["))
            {
                // The key always stays text, so an IDictionary whose keys are not strings never
                // finds it, and outside IList only an indexer taking one string is tried.
                // MvvmCross, by contrast, reads a numeric key such as "[3]" as an integer.
                var key = step.Substring(1, step.Length - 2).Trim().Trim('\'', '"');
                if (source is IDictionary dictionary)
                    return dictionary.Contains(key) ? (true, dictionary[key]) : (false, null);
                if (source is IList list && int.TryParse(key, out var index) && index >= 0 && index < list.Count)
                    return (true, list[index]);
                var indexer = source.GetType().GetProperties().FirstOrDefault(p => p.GetIndexParameters() is { Length: 1 } key1 && key1[0].ParameterType == typeof(string));
                if (indexer != null)
                    return (true, indexer.GetValue(source, new object[] { key }));
                return (false, null);
            }
            var property = source == null ? null : PropertyOf(source, step);
            if (property == null)
                return (false, null);
            try
            {
                return (true, property.GetValue(source));
            }
            catch (TargetInvocationException)
            {
                // As MvvmCross does: a getter that throws leaves the value unset (the fallback).
                return (false, null);
            }
        }

        static PropertyInfo PropertyOf(object source, string name) =>
            source.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Unobserve();
            if (targetBinding == null)
                return;
            targetBinding.ValueChanged -= OnTargetChanged;
            targetBinding.Dispose();
        }
    }
}
