// Stand-in of the Android platform (Android.Views menus): not the real Android API.
// Menus are read from menu XML; items keep their id, title and checked state.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public interface IMenu : Android.Runtime.IJavaObject
    {
        int Size();
        IMenuItem GetItem(int index);
        IMenuItem FindItem(int id);
    }

    public interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        bool IsChecked { get; }
        IMenuItem SetChecked(bool @checked);
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu) => Device.Layouts.InflateMenu(menuRes, (AndroidX.AppCompat.View.Menu.MenuBuilder)menu);
    }
}
