using System;
using Xamarin.Forms;

namespace App.Platform.Forms.Extensions
{
    public static class RelativeLayoutExtensions
    {
        /// <summary>
        /// Pairs the view with bounds computed from the parent RelativeLayout; adding the pair to
        /// the layout's children adds the view with those bounds.
        /// </summary>
        public static (View View, Constraint X, Constraint Y, Constraint Width, Constraint Height) AddToRelativeLayout(
            this View view,
            Func<RelativeLayout, double> x,
            Func<RelativeLayout, double> y,
            Func<RelativeLayout, double> width,
            Func<RelativeLayout, double> height)
        {
            return (view,
                    Constraint.RelativeToParent(x),
                    Constraint.RelativeToParent(y),
                    Constraint.RelativeToParent(width),
                    Constraint.RelativeToParent(height));
        }

        /// <summary>
        /// Lets a pair from AddToRelativeLayout be added with Add or in a collection initializer.
        /// </summary>
        public static void Add(this RelativeLayout.IRelativeList<View> children,
                               (View View, Constraint X, Constraint Y, Constraint Width, Constraint Height) child)
        {
            children.Add(child.View, child.X, child.Y, child.Width, child.Height);
        }
    }
}
