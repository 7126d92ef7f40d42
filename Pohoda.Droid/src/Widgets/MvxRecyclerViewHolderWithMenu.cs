/*
 * Row view holder that looks up an optional menu button and a selection check box in its item
 * view, and runs the MenuClick command when the button is tapped. The click handler is attached
 * once, the first time a non-null command is set. It reads MenuClick at tap time, so later
 * assignments replace the command without stacking handlers.
 */
using System.Windows.Input;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using Pohoda.Core.Helpers;

namespace Pohoda.Droid.Widgets
{
	public class MvxRecyclerViewHolderWithMenu : MvxRecyclerViewHolder
	{
		public readonly View MenuButton;
		public readonly CheckBox CheckBox;
		private ICommand menuClick;

		public ICommand MenuClick
		{
			get
			{
				return menuClick;
			}
			set
			{
				this.menuClick = value;
				if (menuClick != null)
				{
					EnsureMenuClickOverloaded();
				}
			}
		}

		private void ExecuteCommandOnItem(ICommand command)
		{
			if (command != null)
			{
				object dataContext = DataContext;
				if (dataContext != null)
				{
					// Nothing runs while the row has no data context or the command rejects it.
					if (command.CanExecute(dataContext))
					{
						if (command == MenuClick)
						{
							// The menu command receives the row view, its adapter position and the
							// bound item; any other command receives the item alone.
							var menuArgs = new ListItemMenuClickEventArgs(ItemView, this.BindingAdapterPosition, dataContext);
							command.Execute(menuArgs);
						}
						else
						{
							command.Execute(dataContext);
						}
					}
				}
			}
		}
		private bool menuClickOverloaded = false;
		private void EnsureMenuClickOverloaded()
		{
			// Without a menu button there is nothing to attach to; the flag stays false, so a
			// later assignment checks again.
			if (this.menuClickOverloaded || this.MenuButton == null)
				return;

			this.menuClickOverloaded = true;

			this.MenuButton.Click += (sender, e) =>
			{
				this.ExecuteCommandOnItem(this.MenuClick);
			};
		}

		public MvxRecyclerViewHolderWithMenu(View itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			// Either view may be absent from a layout and then stays null.
			this.MenuButton = itemView.FindViewById<View>(Resource.Id.bn_more);
			this.CheckBox = itemView.FindViewById<CheckBox>(Resource.Id.cB_selected);
		}
	}
}
