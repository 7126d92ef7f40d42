// Stand-in for Mono.Android's Android.Views.View and ViewGroup: a tree of views with ids, found by
// id. No measuring, layout or drawing.
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;

namespace Android.Views
{
    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context) { Context = context; }

        public Context Context { get; }
        public virtual int Id { get; set; } = NoId;
        public ViewGroup Parent { get; internal set; }

        public T FindViewById<T>(int id) where T : View => FindById(id) as T;

        internal virtual View FindById(int id) => Id == id && id != NoId ? this : null;
    }

    [Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual void AddView(View child)
        {
            children.Add(child);
            child.Parent = this;
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        internal override View FindById(int id)
        {
            var found = base.FindById(id);
            for (int i = 0; found == null && i < children.Count; i++)
                found = children[i].FindById(id);
            return found;
        }
    }
}
