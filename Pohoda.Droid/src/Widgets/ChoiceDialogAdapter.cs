/*
 * Lists choice-dialog items by title and reports the tapped item through ChoiceSelected. An icon
 * is shown only when an icon provider for the value type is registered in the MvvmCross container.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Pohoda.Core.Services.Dialogs;
using ChoiceDialogService = Pohoda.Core.Services.Dialogs.ChoiceDialogService;
using Pohoda.Droid.Services.Dialogs;
using MvvmCross;
using System.Collections.Generic;

namespace Pohoda.Droid.Widgets
{
	public class ChoiceDialogAdapter<TValue> : ArrayAdapter<ChoiceDialogService.ChoiceDialogItem<TValue>>
	{
		public EventHandler<ChoiceDialogService.ChoiceDialogItem<TValue>> ChoiceSelected;

		private readonly IDroidChoiceIconProvider<TValue> iconProvider;

		public ChoiceDialogAdapter(Context context, List<ChoiceDialogService.ChoiceDialogItem<TValue>> items) : base(context, global::Android.Resource.Layout.SelectDialogItem, items)
		{
			// The provider is optional; when none is registered for TValue, iconProvider stays
			// null and rows show no icon.
			if (Mvx.IoCProvider.CanResolve<IDroidChoiceIconProvider<TValue>>())
			{
				iconProvider = Mvx.IoCProvider.Resolve<IDroidChoiceIconProvider<TValue>>();
			}
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var view = LayoutInflater.From(this.Context).Inflate(Resource.Layout.list_item_choice, parent, false);
			var title = view.FindViewById<TextView>(Resource.Id.Title);
			var icon = view.FindViewById<ImageView>(Resource.Id.Icon);
			// The click lambda captures this item, so a tap reports the item that was bound when
			// this row was inflated.
			var item = GetItem(position);

			title.Text = item.Title;
			if (iconProvider != null)
			{
				// The provider maps the item's value to a drawable resource id.
				icon.SetImageResource(iconProvider.GetIcon(item.Value));
			}

			view.Click += (sender, args) =>
			{
				ChoiceSelected?.Invoke(this, item);
			};

			return view;
		}
	}
}
