// Stand-in for AndroidX.Fragment (Fragment, DialogFragment, FragmentActivity, FragmentManager,
// FragmentTransaction, FragmentFactory) and AndroidX.Activity's ComponentActivity: a committed
// transaction runs each fragment's lifecycle (attach, create, create its view into the container
// view found by id, start, resume), as AndroidX does when the activity is running (while it is
// stopped, up to its view); removing one runs it back down. The fragments added (their child
// fragments too) pause and stop with their activity, and start and resume with it again.
// The back stack pops the last transaction added to it.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace AndroidX.Activity
{
    [Register("androidx/activity/ComponentActivity", DoNotGenerateAcw = true)]
    public class ComponentActivity : Android.App.Activity
    {
        public ComponentActivity() { }
        protected ComponentActivity(IntPtr javaReference, JniHandleOwnership transfer) { }
    }
}

namespace AndroidX.Fragment.App
{
    [Register("androidx/fragment/app/FragmentActivity", DoNotGenerateAcw = true)]
    public class FragmentActivity : AndroidX.Activity.ComponentActivity
    {
        FragmentManager fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) { }

        public FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this, null);

        [System.Obsolete("deprecated")]
        public virtual void OnAttachFragment(Fragment fragment) { }

        /// <summary>The fragments shown (their child fragments after them).</summary>
        IEnumerable<Fragment> ShownFragments()
        {
            var queue = new Queue<Fragment>(fragments?.Fragments ?? new List<Fragment>());
            while (queue.Count > 0)
            {
                var fragment = queue.Dequeue();
                yield return fragment;
                foreach (var child in fragment.ChildFragmentManager.Fragments)
                    queue.Enqueue(child);
            }
        }

        /// <summary>The activity's items, then those of the fragments shown that have an options menu.</summary>
        private protected override IMenu CreateOptionsMenu()
        {
            var menu = base.CreateOptionsMenu();
            foreach (var fragment in ShownFragments().Where(f => f.HasOptionsMenu && f.IsAdded).ToList())
                fragment.OnCreateOptionsMenu(menu, MenuInflater);
            return menu;
        }

        /// <summary>The activity first, then the fragments with an options menu, until one handles the item.</summary>
        private protected override bool OptionsItemSelected(IMenuItem item) =>
            base.OptionsItemSelected(item) || ShownFragments().Where(f => f.HasOptionsMenu && f.IsAdded).ToList().Any(f => f.OnOptionsItemSelected(item));

        protected internal override void OnStart()
        {
            base.OnStart();
            fragments?.Dispatch(f => f.DispatchStart());
        }

        protected internal override void OnPostResume()
        {
            base.OnPostResume();
            fragments?.Dispatch(f => f.DispatchResume());
        }

        protected internal override void OnPause()
        {
            base.OnPause();
            fragments?.Dispatch(f => f.DispatchPause());
        }

        protected internal override void OnStop()
        {
            base.OnStop();
            fragments?.Dispatch(f => f.DispatchStop());
        }

        protected internal override void OnDestroy()
        {
            fragments?.RemoveAll();
            base.OnDestroy();
        }
    }

    [Register("androidx/fragment/app/Fragment", DoNotGenerateAcw = true)]
    public class Fragment : Java.Lang.Object
    {
        FragmentManager children;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public FragmentActivity Activity => ParentFragmentManager?.Host;
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public View View { get; private set; }
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public bool IsAdded => ParentFragmentManager != null;
        public bool IsResumed { get; private set; }
        bool isStarted;
        public bool IsVisible => IsAdded && View != null && View.Visibility == ViewStates.Visible;
        public bool UserVisibleHint { get; set; } = true;
        public bool RetainInstance { get; set; }
        bool hasOptionsMenu;

        /// <summary>Whether the fragment adds items to the options menu; a change while added makes the menu again (as AndroidX's setHasOptionsMenu).</summary>
        public bool HasOptionsMenu
        {
            get => hasOptionsMenu;
            set
            {
                if (hasOptionsMenu != value && IsAdded)
                    Activity?.InvalidateOptionsMenu();
                hasOptionsMenu = value;
            }
        }
        public FragmentManager ParentFragmentManager { get; internal set; }
        public FragmentManager FragmentManager => ParentFragmentManager;
        /// <summary>
        /// Made even when the fragment is not attached. AndroidX throws IllegalStateException in
        /// that case.
        /// </summary>
        public FragmentManager ChildFragmentManager => children ??= new FragmentManager(Activity, this);
        public Fragment ParentFragment => ParentFragmentManager?.ParentFragment;
        /// <summary>
        /// These are the system resources, not the host's. AndroidX returns the resources of the
        /// fragment's context.
        /// </summary>
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);

        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView()");
        public string GetString(int resId) => Resources.GetString(resId);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => RequireActivity().StartActivityForResult(intent, requestCode);

        internal void MoveUp(ViewGroup container)
        {
            var activity = Activity;
            OnAttach(activity);
            if (ParentFragment == null)
                activity?.OnAttachFragment(this); // as AndroidX: the activity hears of its own fragments, after their OnAttach
            // Saved state is always null here, as nothing is saved or restored. AndroidX passes
            // the saved bundle when the fragment is recreated.
            OnCreate(null);
            OnCreatingView();
            View = OnCreateView(new LayoutInflater(activity), container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            if (activity?.IsStopped == true)
                return; // started and resumed with its activity
            OnStart();
            isStarted = true;
            OnResume();
            IsResumed = true;
        }

        internal void DispatchStart()
        {
            if (!isStarted)
            {
                OnStart();
                isStarted = true;
            }
            children?.Dispatch(f => f.DispatchStart());
        }

        internal void DispatchResume()
        {
            if (isStarted && !IsResumed)
            {
                OnResume();
                IsResumed = true;
            }
            children?.Dispatch(f => f.DispatchResume());
        }

        /// <summary>Its child fragments first, then itself.</summary>
        internal void DispatchPause()
        {
            children?.Dispatch(f => f.DispatchPause());
            if (IsResumed)
                OnPause();
            IsResumed = false;
        }

        internal void DispatchStop()
        {
            children?.Dispatch(f => f.DispatchStop());
            if (isStarted)
                OnStop();
            isStarted = false;
        }

        /// <summary>Before the view is made (a dialog fragment makes its dialog then, as AndroidX does).</summary>
        private protected virtual void OnCreatingView() { }

        internal void MoveDown()
        {
            if (IsResumed)
                OnPause();
            IsResumed = false;
            if (isStarted)
                OnStop();
            isStarted = false;
            children?.RemoveAll();
            if (View != null)
            {
                OnDestroyView();
                View.Parent?.RemoveView(View);
                View = null;
            }
            OnDestroy();
            OnDetach();
        }
    }

    [Register("androidx/fragment/app/DialogFragment", DoNotGenerateAcw = true)]
    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Dialog Dialog { get; private set; }
        /// <summary>
        /// Never applied to the dialog here. AndroidX passes it to the dialog's SetCancelable.
        /// </summary>
        public bool Cancelable { get; set; } = true;
        public bool ShowsDialog { get; set; } = true;

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext());

        /// <summary>The dialog is made before the fragment's view, which becomes its content (AndroidX: onGetLayoutInflater, onActivityCreated).</summary>
        private protected override void OnCreatingView() => Dialog = ShowsDialog ? OnCreateDialog(null) : null;

        void ShowDialog()
        {
            if (View != null)
                Dialog?.SetContentView(View);
            Dialog?.Show();
        }

        public virtual void Show(FragmentManager manager, string tag)
        {
            manager.BeginTransaction().Add(this, tag).Commit();
            ShowDialog();
        }

        public virtual void Dismiss()
        {
            Dialog?.Dismiss();
            ParentFragmentManager?.BeginTransaction().Remove(this).Commit();
        }

        public virtual void DismissAllowingStateLoss() => Dismiss();

        public virtual int Show(FragmentTransaction transaction, string tag)
        {
            var id = transaction.Add(this, tag).Commit();
            ShowDialog();
            return id;
        }

        /// <summary>
        /// Neither callback is called here. AndroidX calls them when its dialog is cancelled or
        /// dismissed.
        /// </summary>
        public virtual void OnCancel(IDialogInterface dialog) { }
        public virtual void OnDismiss(IDialogInterface dialog) { }
    }

    [Register("androidx/fragment/app/FragmentFactory", DoNotGenerateAcw = true)]
    public class FragmentFactory : Java.Lang.Object
    {
        public virtual Fragment Instantiate(Java.Lang.ClassLoader classLoader, string className)
        {
            // The class loader is ignored: the name is looked up as a .NET type in every loaded
            // assembly, ignoring case. AndroidX loads the Java class by name through the class
            // loader.
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false, true)).FirstOrDefault(t => t != null)
                ?? throw new Java.Lang.RuntimeException("Unable to instantiate fragment " + className);
            return (Fragment)Activator.CreateInstance(type);
        }
    }

    [Register("androidx/fragment/app/FragmentManager", DoNotGenerateAcw = true)]
    public class FragmentManager : Java.Lang.Object
    {
        readonly List<Fragment> added = new List<Fragment>();
        readonly Stack<List<Action>> backStack = new Stack<List<Action>>();

        internal FragmentManager(FragmentActivity host, Fragment parent)
        {
            Host = host;
            ParentFragment = parent;
        }

        internal FragmentActivity Host { get; }
        internal Fragment ParentFragment { get; }

        public FragmentFactory FragmentFactory { get; set; } = new FragmentFactory();
        public IList<Fragment> Fragments => added.ToList();
        public int BackStackEntryCount => backStack.Count;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);
        public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => f.Tag == tag);
        public bool ExecutePendingTransactions() => false;

        /// <summary>
        /// Pops at once, while AndroidX's PopBackStack only schedules the pop.
        /// </summary>
        public void PopBackStack() => PopBackStackImmediate();

        public bool PopBackStackImmediate()
        {
            if (backStack.Count == 0)
                return false;
            foreach (var undo in Enumerable.Reverse(backStack.Pop()))
                undo();
            return true;
        }

        internal void Add(Fragment fragment, int containerId, string tag, ViewGroup container = null)
        {
            if (added.Contains(fragment))
                throw new Java.Lang.IllegalStateException("Fragment already added: " + fragment);
            fragment.Id = containerId;
            fragment.Tag = tag;
            fragment.ParentFragmentManager = this;
            added.Add(fragment);
            if (container == null && containerId != 0)
                container = (ParentFragment?.View ?? (View)null)?.FindViewById<ViewGroup>(containerId) ?? Host?.FindViewById<ViewGroup>(containerId);
            if (Host?.IsDestroyed == true)
                return; // a destroyed activity's fragments are not created or shown any more
            fragment.MoveUp(container);
            if (fragment.HasOptionsMenu)
                Host?.InvalidateOptionsMenu(); // the options menu is made again with the added fragment's items
        }

        internal void Remove(Fragment fragment)
        {
            if (!added.Remove(fragment))
                return;
            fragment.MoveDown();
            fragment.ParentFragmentManager = null;
            if (fragment.HasOptionsMenu)
                Host?.InvalidateOptionsMenu(); // and without the removed fragment's items
        }

        internal void RemoveAll()
        {
            foreach (var fragment in added.ToList())
                Remove(fragment);
        }

        internal void PushBackStack(List<Action> undo) => backStack.Push(undo);

        /// <summary>The activity's lifecycle step, to each fragment added.</summary>
        internal void Dispatch(Action<Fragment> step)
        {
            foreach (var fragment in added.ToList())
                step(fragment);
        }
    }

    [Register("androidx/fragment/app/FragmentTransaction", DoNotGenerateAcw = true)]
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<(Action Do, Action Undo)> operations = new List<(Action, Action)>();
        bool addToBackStack;
        bool committed;

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(Fragment fragment, string tag) => Add(0, fragment, tag);
        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add((() => manager.Add(fragment, containerViewId, tag), () => manager.Remove(fragment)));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            List<Fragment> replaced = null;
            operations.Add((() =>
            {
                replaced = manager.Fragments.Where(f => f.Id == containerViewId && f != fragment).ToList();
                foreach (var old in replaced)
                    manager.Remove(old);
                manager.Add(fragment, containerViewId, tag);
            }, () =>
            {
                manager.Remove(fragment);
                foreach (var old in replaced)
                    manager.Add(old, old.Id, old.Tag);
            }));
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            var id = 0;
            string tag = null;
            operations.Add((() => { id = fragment.Id; tag = fragment.Tag; manager.Remove(fragment); }, () => manager.Add(fragment, id, tag)));
            return this;
        }

        /// <summary>
        /// Show and Hide only call OnHiddenChanged here. AndroidX also makes the fragment's view
        /// visible or gone and sets its hidden state.
        /// </summary>
        public FragmentTransaction Show(Fragment fragment) { operations.Add((() => fragment.OnHiddenChanged(false), () => fragment.OnHiddenChanged(true))); return this; }
        public FragmentTransaction Hide(Fragment fragment) { operations.Add((() => fragment.OnHiddenChanged(true), () => fragment.OnHiddenChanged(false))); return this; }
        /// <summary>
        /// Animations and reordering are ignored here.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;

        public FragmentTransaction AddToBackStack(string name)
        {
            addToBackStack = true;
            return this;
        }

        /// <summary>
        /// All operations run at once, inside Commit. AndroidX's Commit schedules them on the main
        /// thread, and only CommitNow runs them at once.
        /// </summary>
        public int Commit()
        {
            if (committed)
                throw new Java.Lang.IllegalStateException("commit already called");
            committed = true;
            foreach (var operation in operations)
                operation.Do();
            if (addToBackStack)
                manager.PushBackStack(operations.Select(o => o.Undo).ToList());
            return addToBackStack ? manager.BackStackEntryCount - 1 : -1;
        }

        public int CommitAllowingStateLoss() => Commit();
        public void CommitNow() => Commit();
        public void CommitNowAllowingStateLoss() => Commit();
    }
}

namespace Java.Lang
{
    [Register("java/lang/ClassLoader", DoNotGenerateAcw = true)]
    public abstract class ClassLoader : Object
    {
    }
}
