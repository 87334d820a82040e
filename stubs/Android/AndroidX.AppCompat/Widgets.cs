// Stand-in of the Android platform (AndroidX widgets, Material widgets, NumericEditText): not the
// real libraries' API. Toolbars and bottom bars hold a menu read from menu XML; picking an item
// raises their event.
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : ViewGroup, Device.IMenuHost
    {
        readonly MenuBuilder menu = new MenuBuilder();

        public Toolbar(Context context) : base(context)
        {
        }

        public string Title { get; set; }

        public IMenu Menu => menu;

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void InflateMenu(int resId) => Device.Layouts.InflateMenu(resId, menu);

        void Device.IMenuHost.PerformItem(IMenuItem item) => MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context)
        {
        }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context)
        {
        }
    }
}

namespace AndroidX.SwipeRefreshLayout.Widget
{
    /// <summary>Pulling it (Device.Screen.Pull) shows the refresh spinner and raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context)
        {
        }

        public bool Refreshing { get; set; }

        public event EventHandler Refresh;

        /// <summary>
        /// The colours are ignored; Android uses them to paint the refresh spinner.
        /// </summary>
        public void SetColorSchemeColors(params int[] colors)
        {
        }

        public void SetProgressBackgroundColorSchemeResource(int colorRes)
        {
        }

        internal void PerformRefresh()
        {
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Google.Android.Material.BottomNavigation
{
    public class NavigationBarView : FrameLayout, Device.IMenuHost
    {
        readonly MenuBuilder menu = new MenuBuilder();

        public NavigationBarView(Context context) : base(context)
        {
        }

        public IMenu Menu => menu;

        public void InflateMenu(int resId) => Device.Layouts.InflateMenu(resId, menu);

        void Device.IMenuHost.PerformItem(IMenuItem item)
        {
            // The item is always checked before the listener runs, and Handled is never read; on
            // Android an item picked in the bar becomes the selected one only when the listener
            // reports it handled.
            item.SetChecked(true);
            ItemPicked(item);
        }

        internal virtual void ItemPicked(IMenuItem item)
        {
        }
    }

    /// <summary>A tapped item becomes the checked one, then NavigationItemSelected is raised.</summary>
    public class BottomNavigationView : NavigationBarView
    {
        public BottomNavigationView(Context context) : base(context)
        {
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        internal override void ItemPicked(IMenuItem item) => NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(true, item));

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem item)
            {
                Handled = handled;
                Item = item;
            }

            public bool Handled { get; set; }

            public IMenuItem Item { get; }
        }
    }

    public class NavigationBarMenuView : ViewGroup
    {
        public NavigationBarMenuView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Empty in this stub; Android rebuilds the item views from the current menu here.
        /// </summary>
        public void UpdateMenuView()
        {
        }
    }

    public class BottomNavigationMenuView : NavigationBarMenuView
    {
        public BottomNavigationMenuView(Context context) : base(context)
        {
        }
    }

    public class NavigationBarItemView : FrameLayout
    {
        public NavigationBarItemView(Context context) : base(context)
        {
        }

        public MenuItemImpl ItemData { get; internal set; }

        public void SetChecked(bool @checked) => ItemData?.SetChecked(@checked);
    }

    public class BottomNavigationItemView : NavigationBarItemView
    {
        public BottomNavigationItemView(Context context) : base(context)
        {
        }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public TextInputEditText(Context context) : base(context)
        {
        }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context)
        {
        }
    }
}

namespace Akamud.Numericedittext
{
    public class NumericEditText : EditText
    {
        public NumericEditText(Context context) : base(context)
        {
        }
    }
}
