// Stand-in of the Android platform: layout and menu inflation. One stand-in view per XML element,
// ids resolved through the Resource class of the assembly that owns the layout; id, tag, text,
// hint, visibility, enabled, checked, image and background kept. Not part of the real Android API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Device
{
    public static class Layouts
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>The view tree of a layout; the framework's row layouts are a TextView with id Text1.</summary>
        public static View Inflate(Context context, int layoutId)
        {
            if ((layoutId >> 16) == 0x0109) return new TextView(context) { Id = Android.Resource.Id.Text1 };
            var (table, root) = Resources.Xml("Layout", layoutId);
            return Build(context, table, root);
        }

        static View Build(Context context, Resources.Table table, XElement element)
        {
            string name = element.Name.LocalName;
            if (name == "include")
            {
                var (included, root) = Resources.Xml("Layout", Ref(table, (string)element.Attribute("layout"), "Layout"));
                var view = Build(context, included, root);
                Apply(table, element, view);
                return view;
            }
            if (name == "fragment") return Fragment(context, table, element);
            var type = ViewType(name, element.HasElements);
            var result = (View)Activator.CreateInstance(type, context);
            Apply(table, element, result);
            if (result is ViewGroup group)
            {
                foreach (var child in element.Elements()) group.AddView(Build(context, table, child));
                string checkedButton = Attr(element, "checkedButton");
                if (group is RadioGroup radioGroup && checkedButton != null) radioGroup.Check(Ref(table, checkedButton, "Id"));
            }
            return result;
        }

        /// <summary>A fragment element: a frame with the element's id holding the view of a new instance of the named class, attached to the activity.</summary>
        static View Fragment(Context context, Resources.Table table, XElement element)
        {
            var frame = new FrameLayout(context);
            Apply(table, element, frame);
            string className = Attr(element, "name") ?? (string)element.Attribute("class");
            var type = FindType(className) ?? throw new InvalidOperationException("No fragment class " + className);
            var fragment = (Android.App.Fragment)Activator.CreateInstance(type);
            var activity = (Android.App.Activity)context;
            activity.FragmentManager.Fragments.Add(fragment);
            Fragments.Attach(fragment, activity, frame.Id, frame);
            return frame;
        }

        static void Apply(Resources.Table table, XElement element, View view)
        {
            string value;
            if ((value = Attr(element, "id")) != null) view.Id = Ref(table, value, "Id");
            if ((value = Attr(element, "tag")) != null) view.Tag = new Java.Lang.String(table.Resolve(value));
            if ((value = Attr(element, "visibility")) != null)
                view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (Attr(element, "enabled") == "false") view.Enabled = false;
            if (Attr(element, "clickable") == "false") view.Clickable = false;
            if ((value = Attr(element, "tooltipText")) != null) view.TooltipText = table.Resolve(value);
            if ((value = Attr(element, "background")) != null) view.Background = Drawable(table, value);
            if (view is TextView text)
            {
                if ((value = Attr(element, "text")) != null) text.Text = table.Resolve(value);
                if ((value = Attr(element, "hint")) != null) text.Hint = table.Resolve(value);
                if ((value = Attr(element, "inputType")) != null && value.Contains("Password"))
                    text.InputType = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword;
            }
            if (view is CompoundButton button && Attr(element, "checked") == "true") button.Checked = true;
            if (view is ImageView image && (value = Attr(element, "src")) != null) image.SetImageDrawable(Drawable(table, value));
            if (view is LinearLayout linear && (value = Attr(element, "orientation")) != null)
                linear.Orientation = value == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        static Drawable Drawable(Resources.Table table, string value)
        {
            var reference = Resources.Reference(value);
            if (reference == null || reference.Value.kind == "Color") return new ColorDrawable(new Android.Graphics.Color(table.Color(value)));
            return new ResourceDrawable(reference.Value.framework ? 0 : table.Id(reference.Value.kind, reference.Value.name));
        }

        static string Attr(XElement element, string name) => (string)element.Attribute(Resources.AndroidNs + name);

        /// <summary>The id an @kind/name reference names in the layout's own Resource class (framework ids from Android.Resource).</summary>
        static int Ref(Resources.Table table, string value, string kind)
        {
            var (framework, refKind, name) = Resources.Reference(value) ?? throw new FormatException("Not a resource reference: " + value);
            if (!framework) return table.Id(refKind, name);
            var field = typeof(Android.Resource).GetNestedType(refKind)?.GetFields()
                .FirstOrDefault(f => string.Equals(f.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The stand-in class of an element: a plain name is a platform view, a dotted one names its class (com.google.android.material... is Google.Android.Material...).</summary>
        static Type ViewType(string name, bool hasChildren)
        {
            lock (types)
            {
                if (types.TryGetValue(name, out var type)) return type;
                type = name.Contains(".")
                    ? FindType(name)
                    : new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => typeof(View).Assembly.GetType(ns + name)).FirstOrDefault(t => t != null);
                return types[name] = type ?? (hasChildren ? typeof(FrameLayout) : typeof(View));
            }
        }

        static Type FindType(string name)
        {
            if (name.StartsWith("com.google.android.gms.")) name = name.Substring(11);
            else if (name.StartsWith("com.google.android.material.")) name = name.Substring(4);
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null);
        }

        /// <summary>Fills a menu from menu XML: its items (also those in groups) with their ids and titles.</summary>
        public static void InflateMenu(int menuId, AndroidX.AppCompat.View.Menu.MenuBuilder menu)
        {
            var (table, root) = Resources.Xml("Menu", menuId);
            foreach (var item in root.Descendants("item"))
                menu.Add(Ref(table, Attr(item, "id"), "Id"), table.Resolve(Attr(item, "title") ?? ""));
        }
    }
}
