// Stand-in of the Android platform (AndroidX.AppCompat.View.Menu): not the real AndroidX API.
// The one menu of the stand-in: items in order, read from menu XML, with their checked state.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace AndroidX.AppCompat.View.Menu
{
    public class MenuBuilder : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItemImpl> Items = new List<MenuItemImpl>();

        internal MenuBuilder()
        {
        }

        public MenuBuilder(Context context)
        {
        }

        internal ICallback Callback { get; private set; }

        public int Size() => Items.Count;

        public IMenuItem GetItem(int index) => Items[index];

        public IMenuItem FindItem(int id) => Items.Find(i => i.ItemId == id);

        public void SetCallback(ICallback cb) => Callback = cb;

        internal MenuItemImpl Add(int id, string title)
        {
            var item = new MenuItemImpl(this, id, title);
            Items.Add(item);
            return item;
        }

        public interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnMenuItemSelected(MenuBuilder menu, IMenuItem item);
            void OnMenuModeChange(MenuBuilder menu);
        }
    }

    public sealed class MenuItemImpl : Java.Lang.Object, IMenuItem
    {
        readonly MenuBuilder menu;

        internal MenuItemImpl(MenuBuilder menu, int id, string title)
        {
            this.menu = menu;
            ItemId = id;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public string TitleFormatted { get; }

        public bool IsChecked { get; private set; }

        /// <summary>Checking an item unchecks the others of its menu (one checkable group, as the menus here use).</summary>
        public IMenuItem SetChecked(bool @checked)
        {
            if (@checked)
                foreach (var other in menu.Items) other.IsChecked = false;
            IsChecked = @checked;
            return this;
        }

        public override string ToString() => TitleFormatted;
    }

    /// <summary>A popup menu over a view: shown, it waits for the device to pick one of its items.</summary>
    public class MenuPopupHelper : Java.Lang.Object
    {
        public MenuPopupHelper(Context context, MenuBuilder menu, Android.Views.View anchorView)
        {
            Menu = menu;
        }

        internal MenuBuilder Menu { get; }

        public void SetForceShowIcon(bool forceShowIcon)
        {
        }

        public void Show() => Device.Screen.OpenPopup = this;

        public void Dismiss()
        {
            if (Device.Screen.OpenPopup == this) Device.Screen.OpenPopup = null;
        }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }

    public class AppCompatDialog : Android.App.Dialog
    {
        public AppCompatDialog(Android.Content.Context context) : base(context)
        {
        }
    }

    public class AlertDialog : AppCompatDialog
    {
        protected AlertDialog(Android.Content.Context context) : base(context)
        {
        }
    }
}
