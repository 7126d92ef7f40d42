/*
 * Shows a list of strings with an icon beside each one, taken from a parallel list of drawable
 * resource ids. A tap on a row is reported through ItemClick with that row's position.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace Pohoda.Droid.Widgets
{
	public class ArrayAdapterWithIcons : ArrayAdapter<string>
    {
		private readonly List<int> _images;

		public EventHandler<int> ItemClick;

		public ArrayAdapterWithIcons(Context context, IList<string> items, List<int> images) : base(context, global::Android.Resource.Layout.SelectDialogItem, items)
		{
			_images = images;
		}

		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			// A new row is inflated on every call and convertView is not reused, so each returned
			// view carries exactly one click handler.
			var view = LayoutInflater.From(this.Context).Inflate(Resource.Layout.list_item_choice, parent, false);
			var title = view.FindViewById<TextView>(Resource.Id.Title);
			var icon = view.FindViewById<ImageView>(Resource.Id.Icon);

			title.Text = GetItem(position);
			// _images is indexed by the same position as the items, so it needs at least as many
			// entries as there are items.
			icon.SetImageResource(_images[position]);

			view.Click += (sender, args) =>
			{
				ItemClick?.Invoke(this, position);
			};

			return view;
		}
	}
}
