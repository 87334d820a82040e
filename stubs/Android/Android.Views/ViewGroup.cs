// Stand-in of the Android platform (Android.Views.ViewGroup): not the real Android API.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        public virtual void AddView(View child, int index)
        {
            // Android throws when the child already has a parent and asks that it be removed
            // first, but this stub quietly takes it from its old parent and moves it here.
            child.Parent?.RemoveView(child);
            child.Parent = this;
            if (index < 0 || index > children.Count) children.Add(child);
            else children.Insert(index, child);
        }

        public void AddView(View child, LayoutParams @params)
        {
            child.LayoutParameters = @params;
            AddView(child);
        }

        public virtual void RemoveView(View child)
        {
            if (children.Remove(child)) child.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children) child.Parent = null;
            children.Clear();
        }

        internal override View FindViewTraversal(int id)
        {
            if (id == Id) return this;
            foreach (var child in children)
            {
                var found = child.FindViewTraversal(id);
                if (found != null) return found;
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get; set; }
            public int MarginEnd { get; set; }
        }
    }
}
