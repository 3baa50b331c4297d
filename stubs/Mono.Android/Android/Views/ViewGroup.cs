// Stands in for Mono.Android's Android.Views.ViewGroup: a view that holds child views with their layout params.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> children = new List<View>();

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        /// <summary>
        /// A child without layout params gets wrap-content ones, as on Android.
        /// </summary>
        public void AddView(View child)
        {
            // Every group gives wrap-content here. On Android the default comes from the group's
            // own generateDefaultLayoutParams, so a FrameLayout, for one, gives match-parent.
            AddView(child, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
        }

        /// <summary>
        /// A view has one parent: adding a view that has one throws, as on Android.
        /// </summary>
        public void AddView(View child, LayoutParams @params)
        {
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }

            child.LayoutParameters = @params;
            child.Parent = this;
            children.Add(child);
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public void RemoveViewAt(int index)
        {
            RemoveView(children[index]);
        }

        public void RemoveAllViews()
        {
            while (children.Count > 0)
            {
                RemoveViewAt(children.Count - 1);
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }

            foreach (View child in children)
            {
                View found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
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
    }
}
