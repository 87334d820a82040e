// Stand-in of the Android platform (Android.Widget adapter views): not the real Android API.
// Lists and grids hold one row per item, built through the adapter's GetView; a spinner keeps its
// selected position and raises ItemSelected, posted to the main thread, when it changes.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context)
        {
        }

        internal abstract IAdapter RawAdapter { get; }

        public int SelectedItemPosition { get; private set; } = -1;

        public long SelectedItemId => SelectedItemPosition < 0 ? long.MinValue : RawAdapter.GetItemId(SelectedItemPosition);

        public Java.Lang.Object SelectedItem => SelectedItemPosition < 0 ? null : RawAdapter.GetItem(SelectedItemPosition);

        /// <summary>The selected row, built once per selection so that what is set on it (an error) stays.</summary>
        public View SelectedView { get; private set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public virtual void SetSelection(int position)
        {
            if (position == SelectedItemPosition || RawAdapter == null || position >= RawAdapter.Count) return;
            SelectedItemPosition = position;
            SelectedView = position < 0 ? null : RawAdapter.GetView(position, null, this);
            if (position >= 0)
            {
                var view = SelectedView;
                Device.MainThread.Post(() => ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, position, RawAdapter.GetItemId(position))));
            }
        }

        /// <summary>A tap on a row.</summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public bool PerformItemLongClick(View view, int position, long id)
        {
            if (ItemLongClick == null) return false;
            var args = new ItemLongClickEventArgs(true, this, view, position, id);
            ItemLongClick(this, args);
            return args.Handled;
        }

        /// <summary>The adapter changed: lists rebuild their rows, spinners select the first item.</summary>
        internal virtual void AdapterChanged()
        {
            SelectedItemPosition = -1;
            SelectedView = null;
            if (RawAdapter != null && RawAdapter.Count > 0) SetSelection(0);
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
            }
        }

        public class ItemLongClickEventArgs : ItemClickEventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        T adapter;

        protected AdapterView(Context context) : base(context)
        {
        }

        public T Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.Changed -= AdapterChanged;
                adapter = value;
                if (adapter is BaseAdapter now) now.Changed += AdapterChanged;
                AdapterChanged();
            }
        }

        internal override IAdapter RawAdapter => adapter;
    }

    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        /// <summary>One child row per item, built through GetView; no row is selected.</summary>
        internal override void AdapterChanged()
        {
            // Android builds only the rows that fit on screen as it lays them out, and passes old
            // rows back as convertView. This stub builds every row at once with a null
            // convertView, so GetView runs Count times on each change.
            RemoveAllViews();
            var adapter = RawAdapter;
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++) AddView(adapter.GetView(i, null, this));
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }
    }

    public abstract class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        protected AbsSpinner(Context context) : base(context)
        {
        }

        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context)
        {
        }
    }
}
