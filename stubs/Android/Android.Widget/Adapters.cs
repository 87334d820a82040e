// Stand-in of the Android platform (Android.Widget adapters): not the real Android API.
// Rows are built through GetView; an ArrayAdapter's row is its layout's TextView holding the item's text.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged() => Changed?.Invoke();

        /// <summary>Wraps a .NET value as a Java object, as Xamarin's binding does for an adapter's items.</summary>
        internal static Java.Lang.Object Wrap(object value) =>
            value == null ? null : value as Java.Lang.Object ?? (value is string s ? new Java.Lang.String(s) : new ObjectWrapper(value));

        sealed class ObjectWrapper : Java.Lang.Object
        {
            readonly object value;

            public ObjectWrapper(object value)
            {
                this.value = value;
            }

            public override string ToString() => value.ToString();

            public override bool Equals(object obj) => obj is ObjectWrapper other ? Equals(other.value, value) : Equals(obj, value);

            public override int GetHashCode() => value.GetHashCode();
        }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => Wrap(this[position]);
    }

    public class ArrayAdapter : BaseAdapter
    {
        readonly Context context;
        readonly int resource;
        int dropDownResource;
        readonly IList items;

        public ArrayAdapter(Context context, int textViewResourceId, IList objects)
        {
            this.context = context;
            resource = dropDownResource = textViewResourceId;
            items = objects ?? new List<object>();
        }

        public override int Count => items.Count;

        public override Java.Lang.Object GetItem(int position) => Wrap(items[position]);

        public override long GetItemId(int position) => position;

        /// <summary>
        /// Android uses this layout for the rows of a spinner's drop-down list, but this stub
        /// builds no drop-down rows and never reads the value.
        /// </summary>
        public void SetDropDownViewResource(int resource) => dropDownResource = resource;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView ?? LayoutInflater.From(context).Inflate(resource, parent, false);
            // Android's ArrayAdapter throws when the row layout is not a TextView and no field id
            // was given. This stub looks for Text1 inside it instead and leaves the text unset
            // when there is none.
            var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
            if (text != null) text.Text = items[position]?.ToString();
            return view;
        }
    }

    public class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects as IList ?? new List<T>(objects))
        {
        }

        public ArrayAdapter(Context context, int textViewResourceId, T[] objects) : base(context, textViewResourceId, objects)
        {
        }
    }
}
