/*
 * MvvmCross recycler view whose default adapter supports a per-item menu command and which exposes
 * that command as ItemMenuClick for binding. The constructor sets a vertical linear layout, reads
 * the item template from XML attributes and installs the adapter. The Adapter setter copies the
 * items source, template, click commands and menu command from the old adapter to the new one,
 * swaps them, and then clears the old adapter's items source.
 */
using System;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.DroidX.RecyclerView.AttributeHelpers;
using MvvmCross.DroidX.RecyclerView.ItemTemplates;
using MvvmCross.Platforms.Android.Binding.Views;

namespace Pohoda.Droid.Widgets
{
    [Register("pohoda.droid.widgets.MvxRecyclerViewWithMenu")]
    public class MvxRecyclerViewWithMenu : MvxRecyclerView
    {
        private CustomAdapterDataObserver dataObserver;

        protected MvxRecyclerViewWithMenu(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Both XML constructors supply a new MvxRecyclerViewAdapterWithMenu; the handle
        /// constructor does no setup of its own.
        /// </summary>
        public MvxRecyclerViewWithMenu(Context context, IAttributeSet attrs) : this(context, attrs, 0, new MvxRecyclerViewAdapterWithMenu(context))
        {
        }

        public MvxRecyclerViewWithMenu(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs, defStyle, new MvxRecyclerViewAdapterWithMenu(context))
        {
        }

        public MvxRecyclerViewWithMenu(Context context, IAttributeSet attrs, int defStyle, IMvxRecyclerAdapter adapter) : base(context, attrs, defStyle)
        {
            // With a null adapter no setup runs, so no layout manager, template or adapter is set.
            if (adapter == null)
            {
                return;
            }

            DisableItemViewCache();

            SetLayoutManager(new LinearLayoutManager(context));

            var itemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            var selector = context.BuildItemTemplateSelector(attrs, itemTemplateId);
            adapter.ItemTemplateSelector = selector;

            // Only a selector of exactly type MvxDefaultTemplateSelector, not a subclass, gets the
            // template id, which is also mirrored into ItemTemplateId.
            if (selector.GetType() == typeof(MvxDefaultTemplateSelector))
            {
                ((MvxDefaultTemplateSelector)selector).ItemTemplateId = itemTemplateId;
                ItemTemplateId = itemTemplateId;
            }

            adapter.ItemTemplateId = itemTemplateId;

            Adapter = adapter;
        }

		/// <summary>
		/// Declared with new, so assignments through this type go through this setter, which
		/// carries state over to the new adapter.
		/// </summary>
		public new IMvxRecyclerAdapter Adapter
		{
			get => GetAdapter() as IMvxRecyclerAdapter;
            set
            {
                var oldAdapter = Adapter;

                // Assigning the current adapter again changes nothing.
                if (oldAdapter == value)
                {
                    return;
                }

                if (dataObserver != null)
                {
                    if (oldAdapter is MvxRecyclerAdapter recyclerAdapter)
                    {
                        recyclerAdapter.UnregisterAdapterDataObserver(dataObserver);
                        dataObserver = null;
                    }
                }

                // A replacement adapter inherits the items, template and click commands, and the
                // menu command too when both adapters support it. SwapAdapter with false keeps the
                // existing views instead of removing and recycling them.
                if (value != null && oldAdapter != null)
                {
                    value.ItemsSource = oldAdapter.ItemsSource;
                    value.ItemTemplateId = oldAdapter.ItemTemplateId;
                    value.ItemClick = oldAdapter.ItemClick;
                    value.ItemLongClick = oldAdapter.ItemLongClick;

                    if (value is MvxRecyclerViewAdapterWithMenu adapterWithMenu && oldAdapter is MvxRecyclerViewAdapterWithMenu oldAdapterWithMenu)
                    {
                        adapterWithMenu.ItemMenuClick = oldAdapterWithMenu.ItemMenuClick;
                    }

                    SwapAdapter((RecyclerView.Adapter)value, false);
                }
                else
                {
                    // Used for the first adapter and for clearing to null, where there is nothing
                    // to carry over.
                    SetAdapter((RecyclerView.Adapter)value);
                }

                // Done after the swap, so the items have already been copied to the new adapter.
                if (oldAdapter != null)
                {
                    oldAdapter.ItemsSource = null;
                }
            }
		}

        /// <summary>
        /// Reads and writes go to the current adapter. When that adapter is not an
        /// MvxRecyclerViewAdapterWithMenu, get returns null and set does nothing.
        /// </summary>
        public ICommand ItemMenuClick
        {
            get => (Adapter as MvxRecyclerViewAdapterWithMenu)?.ItemMenuClick;
            set
            {
                if (Adapter is MvxRecyclerViewAdapterWithMenu adapterWithMenu)
                {
                    adapterWithMenu.ItemMenuClick = value;
                }
            }
        }

        public new void DisableItemViewCache()
        {
            SetItemViewCacheSize(-1);
        }

        /// <summary>
        /// Observer that calls the given callback after the base OnChanged when the adapter reports
        /// a full data change.
        /// </summary>
        private class CustomAdapterDataObserver : RecyclerView.AdapterDataObserver
        {
            private Action onChangedAction;

            public CustomAdapterDataObserver(Action onChangedAction)
            {
                this.onChangedAction = onChangedAction;
            }

            public override void OnChanged()
            {
                base.OnChanged();

                onChangedAction?.Invoke();
            }
        }
    }
}
