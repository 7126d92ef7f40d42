// Stand-in for Mono.Android's Android.Views menus (IMenu, IMenuItem, MenuInflater), input events
// (MotionEvent, KeyEvent, Keycode) and ViewTreeObserver: menus keep their items, found by id.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Android.Views
{
    [Register("android/view/MenuItem", DoNotGenerateAcw = true)]
    public interface IMenuItem : IJavaObject, IJavaPeerable
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsVisible { get; }
        bool IsEnabled { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetTitle(string title);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetShowAsAction(ShowAsAction actionEnum);
        IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum);
        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
        bool IsCheckable { get; }
        bool IsChecked { get; }
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        ISubMenu SubMenu { get; }
        bool HasSubMenu { get; }
        View ActionView { get; }
    }

    [Register("android/view/SubMenu", DoNotGenerateAcw = true)]
    public interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
        ISubMenu SetIcon(int iconRes);
    }

    [Register("android/view/MenuItem$OnMenuItemClickListener", DoNotGenerateAcw = true)]
    public interface IMenuItemOnMenuItemClickListener : IJavaObject, IJavaPeerable
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    [Register("android/view/Menu", DoNotGenerateAcw = true)]
    public interface IMenu : IJavaObject, IJavaPeerable
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        void RemoveItem(int id);
        void Clear();
    }

    internal class Menu : Java.Lang.Object, IMenu
    {
        readonly List<MenuItem> items = new List<MenuItem>();

        public int Size() => items.Count;
        public IMenuItem GetItem(int index) => items[index];
        /// <summary>
        /// Only the top-level items are searched here, while Android's FindItem also looks inside
        /// submenus.
        /// </summary>
        public IMenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);

        /// <summary>
        /// Group and order are ignored here and each item is appended at the end, while Android
        /// places items by their order value.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new MenuItem(itemId, title);
            items.Add(item);
            return item;
        }

        /// <summary>An item that opens a menu of its own.</summary>
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var item = (MenuItem)Add(groupId, itemId, order, title);
            item.SubMenu = new SubMenu(item);
            return item.SubMenu;
        }

        /// <summary>
        /// Every item with the id is removed here, where Android removes only the first.
        /// </summary>
        public void RemoveItem(int id) => items.RemoveAll(i => i.ItemId == id);
        public void Clear() => items.Clear();
    }

    internal sealed class SubMenu : Menu, ISubMenu
    {
        internal SubMenu(IMenuItem item) { Item = item; }

        public IMenuItem Item { get; }

        public ISubMenu SetIcon(int iconRes)
        {
            Item.SetIcon(iconRes);
            return this;
        }
    }

    public sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        internal MenuItem(int itemId, string title)
        {
            ItemId = itemId;
            TitleFormatted = title;
        }

        public int ItemId { get; }
        public string TitleFormatted { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        /// <summary>The icon that the toolbar shows for the item (its Icon on Android).</summary>
        public int IconRes { get; private set; }
        internal IMenuItemOnMenuItemClickListener Listener { get; private set; }

        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetIcon(int iconRes) { IconRes = iconRes; return this; }
        /// <summary>
        /// The show-as-action setting is not kept in this stub, while Android stores it for the app
        /// bar.
        /// </summary>
        public IMenuItem SetShowAsAction(ShowAsAction actionEnum) => this;
        public IMenuItem SetShowAsActionFlags(ShowAsAction actionEnum) => this;
        public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener) { Listener = menuItemClickListener; return this; }
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public ISubMenu SubMenu { get; internal set; }
        public bool HasSubMenu => SubMenu != null;
        public View ActionView { get; set; }
    }

    [Register("android/view/MenuInflater", DoNotGenerateAcw = true)]
    public class MenuInflater : Java.Lang.Object
    {
        readonly Context context;

        public MenuInflater(Context context) { this.context = context; }

        /// <summary>Adds the items of the app's menu resource (its "item" elements with ids, titles and action views).</summary>
        public virtual void Inflate(int menuRes, IMenu menu)
        {
            foreach (var (id, title, actionViewClass) in Android.Content.Res.Resources.System.MenuItems(menuRes))
            {
                var item = (MenuItem)menu.Add(0, id, 0, title);
                if (actionViewClass != null)
                    item.ActionView = new LayoutInflater(context).CreateView(actionViewClass, null, null);
            }
        }
    }

    public enum Keycode
    {
        Unknown = 0,
        Back = 4,
        Enter = 66,
        Del = 67,
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1,
    }

    [Register("android/view/KeyEvent", DoNotGenerateAcw = true)]
    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
    }

    [Register("android/view/MotionEvent", DoNotGenerateAcw = true)]
    public sealed class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; RawX = x; RawY = y; }

        public MotionEventActions Action { get; }
        public float RawX { get; }
        public float RawY { get; }
        /// <summary>
        /// Here GetX and GetY give the raw screen coordinates, while Android gives them relative to
        /// the view.
        /// </summary>
        public float GetX() => RawX;
        public float GetY() => RawY;
    }

    [Register("android/view/ViewTreeObserver", DoNotGenerateAcw = true)]
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        /// <summary>
        /// This stub never raises GlobalLayout, which Android raises after each layout pass.
        /// </summary>
        public event EventHandler GlobalLayout;
    }
}
