using System;
using AndroidX.AppCompat.Widget;
using MvvmCross.Binding;
using MvvmCross.Platforms.Android.Binding.Target;
using MvvmCross.Platforms.Android.WeakSubscription;

namespace Pohoda.Droid.Binding;

/// <summary>
///     Two-way binding for native SearchView widget query when used as a binding target
///     This extends the behavior provided in the MvxAndroidTargetBinding class to provide
///     wrapper for extracting Query value from a widget on event capture
/// </summary>
public class SearchViewQueryBinding : MvxAndroidTargetBinding
{
    /// <summary>
    /// Two-way binding between SearchView.Query and a string property.
    /// </summary>
    public const string BindQuery = "Query";

    private IDisposable subscription;

    public override Type TargetType => typeof(string);

    public override MvxBindingMode DefaultMode => MvxBindingMode.TwoWay;

    protected SearchView SearchView => (SearchView)Target;

    public SearchViewQueryBinding(object target)
        : base(target)
    {
    }

    public override void SubscribeToEvents()
    {
        // A weak subscription keeps the view from holding this binding alive; it is disposed in
        // Dispose.
        subscription = SearchView.WeakSubscribe<SearchView, SearchView.QueryTextChangeEventArgs>(nameof(SearchView.QueryTextChange), HandleQueryTextChanged);
    }

    protected override void SetValueImpl(object target, object value)
    {
        var view = (SearchView)target;
        var text = (string)value;

        // Passing true also submits the query, as if the user had pressed search.
        view.SetQuery(text, true);
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            subscription?.Dispose();
            subscription = null;
        }
        base.Dispose(isDisposing);
    }

    private void HandleQueryTextChanged(object sender, SearchView.QueryTextChangeEventArgs e)
    {
        // Target may be gone by the time the event arrives; events after that are ignored.
        var view = Target as SearchView;
        if (view == null)
            return;

        var text = view.Query;
        this.FireValueChanged(text);
    }
}
