// Stand-in for MvvmCross.Platforms.Android.Presenters (IMvxAndroidViewPresenter, MvxAndroidViewPresenter
// and the presentation attributes): a view model's view is the activity or fragment of the view
// assemblies whose ViewModel is of its type. An activity is started through an intent that carries
// the request; a fragment goes into its host activity's content view (or shows as a dialog). Closing
// finishes the activity or removes the fragment.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using AndroidX.Fragment.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public abstract class MvxBasePresentationAttribute : Attribute
    {
        public Type ViewModelType { get; set; }
        public Type ViewType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxFragmentPresentationAttribute() { }

        public MvxFragmentPresentationAttribute(Type activityHostViewModelType = null, int fragmentContentId = 0, bool addToBackStack = false)
        {
            ActivityHostViewModelType = activityHostViewModelType;
            FragmentContentId = fragmentContentId;
            AddToBackStack = addToBackStack;
        }

        public Type ActivityHostViewModelType { get; set; }
        public int FragmentContentId { get; set; }
        public bool AddToBackStack { get; set; }
        public string Tag { get; set; }
        public bool IsCacheableFragment { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MvxDialogFragmentPresentationAttribute : MvxFragmentPresentationAttribute
    {
        public MvxDialogFragmentPresentationAttribute() { }

        public bool Cancelable { get; set; } = true;
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxAndroidViewPresenter : IMvxAndroidViewPresenter
    {
        const string RequestKey = "MvxLaunchData";
        /// <summary>
        /// Requests wait here in memory under a key that the intent carries, and an entry leaves
        /// only when an activity reads it. A recreated process finds no entry, so ViewModelFor
        /// falls back to a fresh request for the type. MvvmCross instead serializes the request
        /// into the intent's MvxLaunchData extra.
        /// </summary>
        static readonly ConcurrentDictionary<string, MvxViewModelRequest> Pending = new ConcurrentDictionary<string, MvxViewModelRequest>();

        readonly IEnumerable<Assembly> androidViewAssemblies;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies) { this.androidViewAssemblies = androidViewAssemblies.ToList(); }

        protected Activity CurrentActivity => Xamarin.Essentials.Platform.CurrentActivity;

        /// <summary>The view model an activity started for a request gets: the request's instance, or one loaded for it.</summary>
        internal static IMvxViewModel ViewModelFor(Intent intent, Type viewModelType)
        {
            var key = intent?.GetStringExtra(RequestKey);
            MvxViewModelRequest request = null;
            if (key != null)
                Pending.TryRemove(key, out request);
            request ??= viewModelType == null ? null : new MvxViewModelRequest(viewModelType);
            if (request == null)
                return null;
            if (request is MvxViewModelInstanceRequest instance && instance.ViewModelInstance != null)
                return instance.ViewModelInstance;
            return Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null, null);
        }

        /// <summary>The view whose ViewModel is of the type, else (its ViewModel being of a base type) the view named after it: FooActivity, FooFragment or FooView for FooViewModel.</summary>
        Type ViewTypeFor(Type viewModelType)
        {
            var views = androidViewAssemblies.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); } })
                .Where(t => !t.IsAbstract && typeof(IMvxView).IsAssignableFrom(t)).ToList();
            var name = viewModelType.Name.EndsWith("ViewModel") ? viewModelType.Name.Substring(0, viewModelType.Name.Length - "ViewModel".Length) : null;
            return views.FirstOrDefault(t => t.GetProperties().Any(p => p.Name == "ViewModel" && p.PropertyType == viewModelType))
                ?? views.FirstOrDefault(t => name != null && new[] { "Activity", "Fragment", "View" }.Any(postfix => t.Name == name + postfix)
                    && t.GetProperties().Any(p => p.Name == "ViewModel" && p.PropertyType.IsAssignableFrom(viewModelType)))
                ?? throw new Exceptions.MvxException("No view for " + viewModelType.Name);
        }

        public virtual Task<bool> Show(MvxViewModelRequest request)
        {
            var viewType = ViewTypeFor(request.ViewModelType);
            if (typeof(Activity).IsAssignableFrom(viewType))
                ShowActivity(viewType, request);
            else if (typeof(Fragment).IsAssignableFrom(viewType))
                ShowFragment(viewType, request);
            else
                return Task.FromResult(false);
            return Task.FromResult(true);
        }

        protected virtual void ShowActivity(Type viewType, MvxViewModelRequest request)
        {
            var key = Guid.NewGuid().ToString("N");
            Pending[key] = request;
            var intent = new Intent(Application.Context, viewType);
            intent.PutExtra(RequestKey, key);
            (CurrentActivity ?? Application.Context).StartActivity(intent);
        }

        protected virtual void ShowFragment(Type viewType, MvxViewModelRequest request)
        {
            var attribute = viewType.GetCustomAttributes<MvxFragmentPresentationAttribute>(true).FirstOrDefault() ?? new MvxFragmentPresentationAttribute();
            // ActivityHostViewModelType and IsCacheableFragment are ignored, and the fragment
            // always goes into whatever activity is current; MvvmCross first starts the host
            // activity when the current one is not of that view model type.
            var host = CurrentActivity as FragmentActivity ?? throw new Exceptions.MvxException("No fragment activity to host " + viewType.Name);
            var fragment = (Fragment)Activator.CreateInstance(viewType);
            ((IMvxView)fragment).ViewModel = request is MvxViewModelInstanceRequest instance && instance.ViewModelInstance != null
                ? instance.ViewModelInstance
                : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null, null);
            var tag = attribute.Tag ?? viewType.FullName;
            if (fragment is DialogFragment dialog && attribute is MvxDialogFragmentPresentationAttribute dialogAttribute)
            {
                dialog.Cancelable = dialogAttribute.Cancelable;
                dialog.Show(host.SupportFragmentManager, tag);
                return;
            }
            var transaction = host.SupportFragmentManager.BeginTransaction().Replace(attribute.FragmentContentId, fragment, tag);
            if (attribute.AddToBackStack)
                transaction.AddToBackStack(tag);
            transaction.Commit();
        }

        /// <summary>
        /// Only close hints are acted on. Every other hint gives false, including those that
        /// MvvmCross lets an app register handlers for.
        /// </summary>
        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint) =>
            hint is MvxClosePresentationHint close ? Close(close.ViewModelToClose) : Task.FromResult(false);

        public virtual Task<bool> Close(IMvxViewModel viewModel)
        {
            var activity = CurrentActivity;
            if (activity is FragmentActivity fragmentActivity)
            {
                var fragment = fragmentActivity.SupportFragmentManager.Fragments.FirstOrDefault(f => (f as IMvxView)?.ViewModel == viewModel);
                if (fragment is DialogFragment dialog)
                {
                    dialog.Dismiss();
                    return Task.FromResult(true);
                }
                if (fragment != null)
                {
                    fragmentActivity.SupportFragmentManager.BeginTransaction().Remove(fragment).Commit();
                    return Task.FromResult(true);
                }
            }
            if (activity is IMvxView view && view.ViewModel == viewModel)
            {
                activity.Finish();
                return Task.FromResult(true);
            }
            return Task.FromResult(false);
        }
    }
}
