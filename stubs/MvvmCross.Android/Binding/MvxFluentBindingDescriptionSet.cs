// Stand-in for MvvmCross.Binding.BindingContext's fluent bindings (CreateBindingSet, Bind, For, To,
// WithConversion, modes, Apply): each description becomes a binding (MvxFullBinding) registered with
// the owner's binding context.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    public class MvxBindingDescription
    {
        public string TargetName { get; set; }
        public string SourcePath { get; set; }
        public IMvxValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object FallbackValue { get; set; }
        public MvxBindingMode Mode { get; set; } = MvxBindingMode.Default;
    }

    public class MvxFluentBindingDescriptionSet<TOwner, TSource> where TOwner : class, IMvxBindingContextOwner
    {
        readonly TOwner owner;
        readonly List<(object Target, MvxBindingDescription Description)> descriptions = new List<(object, MvxBindingDescription)>();

        public MvxFluentBindingDescriptionSet(TOwner owner) { this.owner = owner; }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxBindingDescription();
            descriptions.Add((target, description));
            return new MvxFluentBindingDescription<TTarget, TSource>(description);
        }

        public MvxFluentBindingDescription<TOwner, TSource> Bind() => Bind(owner);

        /// <summary>Makes the bindings; each follows the owner's data context from now on.</summary>
        public void Apply()
        {
            foreach (var (target, description) in descriptions)
                owner.BindingContext.RegisterBinding(target, new MvxFullBinding(target, description));
            descriptions.Clear();
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        readonly MvxBindingDescription description;

        internal MvxFluentBindingDescription(MvxBindingDescription description) { this.description = description; }

        public MvxFluentBindingDescription<TTarget, TSource> For(string targetPropertyName)
        {
            description.TargetName = targetPropertyName;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetPropertyPath)
        {
            description.TargetName = MvxPropertyPath.TargetNameOf(targetPropertyPath);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(string sourcePropertyPath)
        {
            description.SourcePath = sourcePropertyPath;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            description.SourcePath = MvxPropertyPath.PathOf(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            description.Converter = Mvx.IoCProvider.TryResolve<IMvxValueConverterRegistry>(out var registry) ? registry.Find(converterName) : null;
            description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            description.Converter = converter;
            description.ConverterParameter = converterParameter;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion<TValueConverter>(object converterParameter = null) where TValueConverter : IMvxValueConverter, new() =>
            WithConversion(new TValueConverter(), converterParameter);

        public MvxFluentBindingDescription<TTarget, TSource> WithFallback(object fallback)
        {
            description.FallbackValue = fallback;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Mode(MvxBindingMode mode)
        {
            description.Mode = mode;
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> TwoWay() => Mode(MvxBindingMode.TwoWay);
        public MvxFluentBindingDescription<TTarget, TSource> OneWay() => Mode(MvxBindingMode.OneWay);
        public MvxFluentBindingDescription<TTarget, TSource> OneTime() => Mode(MvxBindingMode.OneTime);
        public MvxFluentBindingDescription<TTarget, TSource> OneWayToSource() => Mode(MvxBindingMode.OneWayToSource);
    }

    /// <summary>Names from binding expressions: "v => v.Text" gives "Text"; "vm => vm.Filter.Name" gives "Filter.Name";
    /// a call such as "v => v.BindMarginBottom()" gives the name the call returns (the custom binding's name).</summary>
    internal static class MvxPropertyPath
    {
        internal static string TargetNameOf(LambdaExpression expression)
        {
            var body = Unwrap(expression.Body);
            if (body is MethodCallExpression)
                return (string)expression.Compile().DynamicInvoke(new object[] { null });
            return PathOf(expression);
        }

        internal static string PathOf(LambdaExpression expression)
        {
            var names = new List<string>();
            for (var body = Unwrap(expression.Body); body is MemberExpression member; body = Unwrap(member.Expression))
                names.Insert(0, member.Member.Name);
            return string.Join(".", names);
        }

        static Expression Unwrap(Expression expression) =>
            expression is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked) ? unary.Operand : expression;
    }
}
