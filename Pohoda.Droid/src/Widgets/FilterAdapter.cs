/*
 * RecyclerView adapter for a mixed list of checkable FilterItem rows, FilterDivider headings and
 * PickerItem rows. GetItemViewType picks the row kind from the item's type, and OnCreateViewHolder
 * inflates the matching layout and wires its click handler. OnBindViewHolder then copies the
 * item's text, icon and checked state into the holder. A click invokes the item's own Event and
 * redraws that row, and a change to a FilterItem's properties also redraws its row.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.ViewModels;

namespace Pohoda.Droid.Widgets
{
	class FilterAdapter : RecyclerView.Adapter
	{
		/// <summary>
		/// Held by reference; the adapter raises no notification when this list is changed from
		/// outside.
		/// </summary>
		public List<Object> Items { get; set; }
		/// <summary>
		/// Layout inflated for FilterItem rows; divider and picker rows use fixed layouts.
		/// </summary>
		private int ResourceLayout { get; set; }

		private class ViewHolder : RecyclerView.ViewHolder
		{
			public ViewHolder(View itemView) : base(itemView)
			{
				Title = itemView.FindViewById<TextView>(Resource.Id.Title);
				CheckBox = itemView.FindViewById<CheckBox>(Resource.Id.CheckBox);
				Icon = itemView.FindViewById<ImageView>(Resource.Id.Icon);
			}

			public CheckBox CheckBox { get; }
			public ImageView Icon { get; }
			public TextView Title { get; }
		}

		private class PickerViewHolder : RecyclerView.ViewHolder
		{
			public PickerViewHolder(View itemView) : base(itemView)
			{
				Title = itemView.FindViewById<TextView>(Resource.Id.Title);
				Icon = itemView.FindViewById<ImageView>(Resource.Id.Icon);
			}
			public ImageView Icon { get; }
			public TextView Title { get; }
		}

		private class DividerViewHolder : RecyclerView.ViewHolder
		{
			public DividerViewHolder(View itemView) : base(itemView)
			{
				Text = itemView.FindViewById<TextView>(Resource.Id.Text);
			}

			public TextView Text { get; }
		}
		public FilterAdapter(List<Object> items, int resourceLayout)
		{
			Items = items;
			ResourceLayout = resourceLayout;
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			if (holder is ViewHolder filterHolder)
			{
				// If the item at this position is not a FilterItem, the holder is left as it was.
				if (!(Items[position] is FilterItem item)) return;

				filterHolder.Title.Text = item.Text;
				filterHolder.CheckBox.Checked = item.Checked;
				filterHolder.Icon.SetImageResource(item.Icon);

				// Redraws the row at the holder's current adapter position whenever the item
				// raises PropertyChanged, for example after Checked changes.
				item.PropertyChanged += (o, eventArgs) =>
				{
					NotifyItemChanged(holder.BindingAdapterPosition);
				};
			}
			else if (holder is DividerViewHolder dividerViewHolder)
			{
				if (!(Items[position] is FilterDivider item)) return;

				dividerViewHolder.Text.Text = item.Text;
			}
			else if (holder is PickerViewHolder pickerViewHolder)
			{
				if (!(Items[position] is PickerItem item)) return;

				pickerViewHolder.Icon.SetImageResource(item.Icon);
				pickerViewHolder.Title.Text = item.Text;
			}
		}

		/// <summary>
		/// Dividers return 2 and pickers return 3. Anything else falls back to the base value 0,
		/// which OnCreateViewHolder's default branch treats as a FilterItem row.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			if (Items[position] is FilterDivider)
			{
				return 2;
			}
			if (Items[position] is PickerItem)
			{
				return 3;
			}

			return base.GetItemViewType(position);
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			switch (viewType)
			{
				case 2:
					return new DividerViewHolder(LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.filter_divider, parent, false));
				case 3:
					var picker = new PickerViewHolder(LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.list_item_choice, parent, false));
					// The position is read at tap time rather than at creation, because a holder
					// is rebound to other positions as it is recycled.
					picker.ItemView.Click += (sender, args) =>
					{
						var item = Items[picker.BindingAdapterPosition] as PickerItem;

						// The item's Event may change the item, so the row is redrawn straight
						// after it runs.
						item?.Event?.Invoke(this, item);
						NotifyItemChanged(picker.BindingAdapterPosition);
					};
					return picker;
				default:
					var holder = new ViewHolder(LayoutInflater.From(parent.Context)?.Inflate(ResourceLayout, parent, false));
					holder.ItemView.Click += (sender, args) =>
					{
						var item = Items[holder.BindingAdapterPosition] as FilterItem;

						item?.Event?.Invoke(this, item);
						NotifyItemChanged(holder.BindingAdapterPosition);
					};
					return holder;
			}
		}
		public override int ItemCount => Items.Count;
		/// <summary>
		/// Raises PropertyChanged only when Checked actually changes value, and that event is what
		/// redraws bound rows.
		/// </summary>
		public class FilterItem : MvxNotifyPropertyChanged
		{
			private bool isChecked;

			public string Text { get; set; }
			public int Icon { get; set; }
			public bool Checked
			{
				get => isChecked;
				set
				{
					if (value == isChecked) return;

					isChecked = value;
					RaisePropertyChanged(nameof(Checked));
				}
			}
			public EventHandler<FilterItem> Event { get; set; }
		}
		public class FilterDivider
		{
			public string Text { get; set; }
		}
		public class PickerItem
		{
			public string Text { get; set; }
			public int Icon { get; set; }
			public EventHandler<PickerItem> Event { get; set; }
		}
	}
}
