// Stand-in of the Android platform: the device's screen. Prints what the user would see (the
// current activity and fragments, the visible views with their id, type, text and state, the open
// dialog, and the toasts and other events since the last print) and does what the user would do
// (tap, type, select, check, pick a menu item, press a dialog button, back). Nothing is drawn.
// Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.View.Menu;

namespace Device
{
    /// <summary>A view that holds a menu the user can pick from (toolbar, bottom bar).</summary>
    internal interface IMenuHost
    {
        IMenu Menu { get; }
        void PerformItem(IMenuItem item);
    }

    public static class Screen
    {
        static readonly List<Dialog> dialogs = new List<Dialog>();
        static readonly List<string> events = new List<string>();

        internal static View Focused { get; set; }

        internal static MenuPopupHelper OpenPopup { get; set; }

        internal static Google.Android.Material.Snackbar.Snackbar Snackbar { get; set; }

        /// <summary>Every toast shown since the device started, in order.</summary>
        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>More sections of the screen (notifications, the map ...), printed after the rest.</summary>
        public static List<Func<string>> Sections { get; } = new List<Func<string>>();

        /// <summary>The dialog on top, or null.</summary>
        public static Dialog Dialog { get { lock (dialogs) return dialogs.LastOrDefault(); } }

        internal static void Record(string kind, string text)
        {
            lock (events) events.Add(kind + ": " + text);
            if (kind == "toast") lock (Toasts) Toasts.Add(text);
        }

        internal static void ShowDialog(Dialog dialog) { lock (dialogs) dialogs.Add(dialog); }

        internal static void CloseDialog(Dialog dialog) { lock (dialogs) dialogs.Remove(dialog); }

        internal static void CloseDialogsOf(Activity activity)
        {
            foreach (var dialog in dialogs.Where(d => d.Context == activity).ToList()) dialog.Dismiss();
        }

        internal static View RootOf(View view)
        {
            while (view.Parent != null) view = view.Parent;
            return view;
        }

        #region Printing

        public static string Print() => MainThread.Invoke(() =>
        {
            var text = new StringBuilder();
            var activity = Activities.Current;
            text.AppendLine("activity: " + (activity == null ? "(none)" : activity.GetType().Name));
            if (activity != null)
            {
                var fragments = Fragments(activity);
                if (fragments.Any()) text.AppendLine("fragments: " + string.Join(", ", fragments));
                PrintTree(text, activity.Content, 1);
            }
            foreach (var dialog in dialogs.ToList())
            {
                text.Append("dialog:");
                if (!string.IsNullOrEmpty(dialog.Title)) text.Append(" \"" + dialog.Title + "\"");
                if (!string.IsNullOrEmpty(dialog.Message)) text.Append(" \"" + dialog.Message + "\"");
                foreach (var button in dialog.Buttons) text.Append($" [{ButtonName(button.Key)}: {button.Value}]");
                text.AppendLine();
                PrintTree(text, dialog.Content, 1);
            }
            if (OpenPopup != null)
                text.AppendLine("menu: " + string.Join(", ", OpenPopup.Menu.Items.Select(i => $"[{Resources.Name("Id", i.ItemId)}] {i}")));
            lock (events)
            {
                foreach (var line in events) text.AppendLine(line);
                events.Clear();
            }
            foreach (var section in Sections)
            {
                var more = section();
                if (!string.IsNullOrEmpty(more)) text.AppendLine(more.TrimEnd());
            }
            return text.ToString();
        });

        static IEnumerable<string> Fragments(Activity activity)
        {
            var platform = activity.FragmentManager.Fragments.Select(f => f.GetType().Name);
            var support = (activity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Fragments.Select(f => f.GetType().Name);
            return platform.Concat(support ?? Enumerable.Empty<string>());
        }

        static void PrintTree(StringBuilder text, View view, int depth)
        {
            if (view.Visibility != ViewStates.Visible) return;
            string line = Describe(view);
            if (line != null) text.Append(' ', depth * 2).AppendLine(line);
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++) PrintTree(text, group.GetChildAt(i), line == null ? depth : depth + 1);
        }

        /// <summary>One view's line: [id] Type "text" and its state; null for a container or plain view without id.</summary>
        static string Describe(View view)
        {
            string id = NameOf(view);
            var text = view as TextView;
            if (id == null && string.IsNullOrEmpty(text?.Text) && !(view is AdapterView)) return null;
            var line = new StringBuilder($"[{id ?? "-"}] {view.GetType().Name}");
            if (text != null && text.Text.Length > 0)
                line.Append(" \"" + ((text.InputType & Android.Text.InputTypes.TextVariationPassword) != 0 ? new string('*', text.Text.Length) : text.Text) + "\"");
            if (view is AdapterView adapterView && adapterView is AbsSpinner)
                line.Append(" selected=" + adapterView.SelectedItemPosition + (adapterView.SelectedItem == null ? "" : " \"" + adapterView.SelectedItem + "\""));
            if (view is ImageView image && image.Drawable is Android.Graphics.Drawables.ResourceDrawable drawable && drawable.ResourceId != 0)
                line.Append(" image=" + Resources.Name("Drawable", drawable.ResourceId));
            if (id == view.Id.ToString() && view.Tag != null) line.Append(" tag=\"" + view.Tag + "\"");
            if (view is CompoundButton button && button.Checked) line.Append(" checked");
            if (view.Selected) line.Append(" selected");
            if (!view.Enabled) line.Append(" disabled");
            if (view.IsFocused) line.Append(" focused");
            if (!string.IsNullOrEmpty(text?.Error)) line.Append(" error=\"" + text.Error + "\"");
            if (view is Android.Webkit.WebView web && web.Url != null) line.Append(" url=" + web.Url);
            if (view is AndroidX.AppCompat.Widget.Toolbar toolbar && !string.IsNullOrEmpty(toolbar.Title)) line.Append(" \"" + toolbar.Title + "\"");
            if (view is IMenuHost host)
                for (int i = 0; i < host.Menu.Size(); i++)
                {
                    var item = host.Menu.GetItem(i);
                    line.Append($" [{Resources.Name("Id", item.ItemId)}{(item.IsChecked ? "*" : "")}] {item}");
                }
            return line.ToString();
        }

        /// <summary>The name a view goes by on the screen: its id name, its number for an id set in code below the resource ids (its tag printed beside), or, without id, "#" and its tag.</summary>
        static string NameOf(View view)
        {
            string id = view.Id > 0 ? Resources.Name("Id", view.Id) ?? (view.Id < 0x01000000 ? view.Id.ToString() : null) : null;
            string tag = view.Tag?.ToString();
            return id ?? (string.IsNullOrEmpty(tag) ? null : "#" + tag);
        }

        static string ButtonName(int which) => which == -1 ? "positive" : which == -2 ? "negative" : "neutral";

        #endregion

        #region Operations

        /// <summary>The visible view with that id name ("#tag" for one without id), else the first with that text, in the top dialog or, without dialog, in the current activity.</summary>
        public static View Find(string idName)
        {
            var root = (View)Dialog?.Content ?? Activities.Current?.Content ?? throw new InvalidOperationException("No activity on the screen");
            return Visible(root).FirstOrDefault(v => NameOf(v) == idName)
                ?? Visible(root).FirstOrDefault(v => (v as TextView)?.Text == idName)
                ?? throw new InvalidOperationException("No visible view " + idName);
        }

        static IEnumerable<View> Visible(View view)
        {
            if (view.Visibility != ViewStates.Visible) yield break;
            yield return view;
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    foreach (var child in Visible(group.GetChildAt(i))) yield return child;
        }

        static T Enabled<T>(string idName) where T : View
        {
            var view = Find(idName) as T ?? throw new InvalidOperationException(idName + " is not a " + typeof(T).Name);
            if (!view.Enabled) throw new InvalidOperationException(idName + " is disabled");
            return view;
        }

        public static void Tap(string idName) => MainThread.Invoke(() => Enabled<View>(idName).PerformClick());

        /// <summary>A long press: goes to the view or, where it does not take it, to the nearest parent that does, as a touch does.</summary>
        public static void LongTap(string idName) => MainThread.Invoke(() =>
        {
            var view = Enabled<View>(idName);
            while (!view.PerformLongClick() && view.Parent != null) view = view.Parent;
        });

        /// <summary>Focuses the field and replaces its text.</summary>
        public static void Type(string idName, string text) => MainThread.Invoke(() =>
        {
            var field = Enabled<TextView>(idName);
            field.RequestFocus();
            field.Text = text;
        });

        /// <summary>Sets a checkbox, switch or radio button as a tap would.</summary>
        public static void Check(string idName, bool value) => MainThread.Invoke(() =>
        {
            var button = Enabled<CompoundButton>(idName);
            if (button.Checked != value) button.PerformClick();
        });

        /// <summary>Picks the item at a position: a spinner's selection, a list's or grid's row tap, a radio group's button, a suggestion of a text field.</summary>
        public static void SelectItem(string idName, int position) => MainThread.Invoke(() =>
        {
            var view = Enabled<View>(idName);
            if (view is AbsSpinner spinner) spinner.SetSelection(position);
            else if (view is AdapterView list) list.PerformItemClick(list.GetChildAt(position), position, list.RawAdapter.GetItemId(position));
            else if (view is RadioGroup group) ((RadioButton)group.GetChildAt(position)).PerformClick();
            else if (view is AutoCompleteTextView field) field.Text = field.Adapter.GetItem(position)?.ToString();
            else throw new InvalidOperationException(idName + " has no items");
        });

        public static void LongTapItem(string idName, int position) => MainThread.Invoke(() =>
        {
            var list = Enabled<AdapterView>(idName);
            list.PerformItemLongClick(list.GetChildAt(position), position, list.RawAdapter.GetItemId(position));
        });

        /// <summary>Picks a menu item by its id name: in the open popup menu, else in a toolbar or bottom bar of the current activity.</summary>
        public static void PickMenuItem(string itemIdName) => MainThread.Invoke(() =>
        {
            bool Named(IMenuItem item) => Resources.Name("Id", item.ItemId) == itemIdName;
            if (OpenPopup != null && OpenPopup.Menu.Items.FirstOrDefault(Named) is MenuItemImpl picked)
            {
                var popup = OpenPopup;
                popup.Dismiss();
                popup.Menu.Callback?.OnMenuItemSelected(popup.Menu, picked);
                return;
            }
            foreach (var host in Visible(Activities.Current.Content).OfType<IMenuHost>())
            {
                var menu = host.Menu;
                for (int i = 0; i < menu.Size(); i++)
                    if (Named(menu.GetItem(i))) { host.PerformItem(menu.GetItem(i)); return; }
            }
            throw new InvalidOperationException("No menu item " + itemIdName);
        });

        /// <summary>Presses a button of the top dialog, by "positive", "negative", "neutral" or its text.</summary>
        public static void PressDialogButton(string button) => MainThread.Invoke(() =>
        {
            var dialog = Dialog ?? throw new InvalidOperationException("No dialog on the screen");
            var which = dialog.Buttons.FirstOrDefault(b => ButtonName(b.Key) == button || b.Value == button);
            if (which.Value == null) throw new InvalidOperationException("The dialog has no button " + button);
            dialog.PerformButton(which.Key);
        });

        /// <summary>Sets the date (month 0-11) of the open date dialog, or the time of the open time dialog.</summary>
        public static void SetDate(int year, int month, int day) => MainThread.Invoke(() =>
            ((Dialog as DatePickerDialog) ?? throw new InvalidOperationException("No date dialog")).DatePicker.UpdateDate(year, month, day));

        public static void SetTime(int hour, int minute) => MainThread.Invoke(() =>
        {
            var picker = ((Dialog as TimePickerDialog) ?? throw new InvalidOperationException("No time dialog")).TimePicker;
            picker.Hour = hour;
            picker.Minute = minute;
        });

        /// <summary>Pulls a swipe-to-refresh layout down.</summary>
        public static void Pull(string idName) => MainThread.Invoke(() => Enabled<AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout>(idName).PerformRefresh());

        /// <summary>Presses the action of the snackbar shown last.</summary>
        public static void SnackbarAction() => MainThread.Invoke(() => (Snackbar ?? throw new InvalidOperationException("No snackbar")).PerformAction());

        /// <summary>The back key: closes the popup menu or a cancelable dialog, else goes to the activity's OnBackPressed.</summary>
        public static void Back() => MainThread.Invoke(() =>
        {
            if (OpenPopup != null) OpenPopup.Dismiss();
            else if (Dialog != null) { if (Dialog.Cancelable) Dialog.Cancel(); }
            else Activities.Current?.OnBackPressed();
        });

        #endregion

        internal static void Reset()
        {
            lock (dialogs) dialogs.Clear();
            lock (events) events.Clear();
            lock (Toasts) Toasts.Clear();
            Focused = null;
            OpenPopup = null;
            Snackbar = null;
        }
    }
}
