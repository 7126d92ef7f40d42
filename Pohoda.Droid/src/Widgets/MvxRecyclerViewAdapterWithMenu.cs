/*
 * RecyclerView adapter that creates MvxRecyclerViewHolderWithMenu rows and passes each new holder
 * the ItemMenuClick command. It hides a row's menu button in selection mode or when menus are
 * disabled, and it can also inflate plain header rows. If creating a bound holder fails with
 * ObjectDisposedException, it logs the error and retries with a binding context built on its own
 * inflater. It returns null when the retry also fails.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;

namespace Pohoda.Droid.Widgets
{
	public class MvxRecyclerViewAdapterWithMenu : MvxRecyclerAdapter
	{
		private readonly LayoutInflater inflater;
		private readonly Context context;

		private ICommand menuClick;

		public bool MenuEnabled { get; set; } = true;

		public MvxRecyclerViewAdapterWithMenu(Context context)
		{
			this.inflater = LayoutInflater.From(context);
			this.context = context;
		}

		/// <summary>
		/// Read on every bind, so a change shows on each row only once that row is bound again.
		/// </summary>
		public bool SelectionMode { get; set; }

		public ICommand ItemMenuClick
		{
			get
			{
				return menuClick;
			}
			set
			{
				// Assigning the same command does nothing. Holders copy the command when they are
				// created, so existing rows keep the old one.
				if (menuClick == value)
					return;
				menuClick = value;
			}
		}
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			// A null holder, which OnCreateViewHolder can return, is skipped.
			if (holder == null)
				return;
			base.OnBindViewHolder(holder, position);
			var vHolder = holder as MvxRecyclerViewHolderWithMenu;
			if (vHolder?.MenuButton != null)
			{
				// Set on every bind, so a recycled row hidden by an earlier bind in selection mode or
				// with the menu disabled shows its button again once both are off.
				vHolder.MenuButton.Visibility = SelectionMode || !MenuEnabled ? ViewStates.Gone : ViewStates.Visible;
			}
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			try
			{
				var layoutId = ItemTemplateSelector.GetItemLayoutId(viewType);
				// The binding context reuses the base adapter's layout inflater holder.
				var context = new MvxAndroidBindingContext(this.context, base.BindingContext.LayoutInflaterHolder);

				return new MvxRecyclerViewHolderWithMenu(this.InflateViewForHolder(parent, layoutId, context), context)
				{
					MenuClick = ItemMenuClick,
				};
			}
			catch (ObjectDisposedException ode)
			{
				// The failure is logged, then the holder is rebuilt with a fresh inflater holder
				// wrapping this adapter's own inflater.
				LogProvider.ErrorLog.LogError(LoggedError.Create(ode, "catch_MvxRecyclerViewAdapterWithMenu_OnCreateViewHolder"));
				try
				{
					var layoutId = ItemTemplateSelector.GetItemLayoutId(viewType);
					var inflaterHolder = new MvxSimpleLayoutInflaterHolder(this.inflater);
					var context = new MvxAndroidBindingContext(this.context, inflaterHolder);

					return new MvxRecyclerViewHolderWithMenu(this.InflateViewForHolder(parent, layoutId, context), context)
					{
						MenuClick = ItemMenuClick,
					};
				}
				catch (Exception ex)
				{
					LogProvider.ErrorLog.LogError(LoggedError.Create(ex, "catch_MvxRecyclerViewAdapterWithMenu_OnCreateViewHolder_RecreateFailed"));

					// When the retry fails as well, null goes back to the RecyclerView.
					return null;
				}
			}
		}

		public HeaderHolder OnCreateHeaderViewHolder(ViewGroup parent)
		{
			// Inflated without attaching it to the parent. The layout's root must be a TextView,
			// because HeaderHolder casts it.
			var cell = this.inflater.Inflate(Resource.Layout.header_item, parent, false);

			return new HeaderHolder (cell);
		}

		public class HeaderHolder : RecyclerView.ViewHolder
		{
			public TextView Header { get; set; }
			public HeaderHolder(View itemView) : base(itemView)
			{
				Header = (TextView)itemView;
			}
		}
	}
}
