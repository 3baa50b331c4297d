/*
 * Adds views to a RelativeLayout with each position and size worked out from the parent layout.
 */
using System;
using Xamarin.Forms;

namespace Xamarin.Forms
{
    public static class RelativeLayoutExtensions
    {
        public static void Add (this RelativeLayout.IRelativeList<View> relativeLayoutChildren, View view, Func<RelativeLayout, double> x, Func<RelativeLayout, double> y, Func<RelativeLayout, double> width, Func<RelativeLayout, double> height)
		{
			relativeLayoutChildren.Add (
				view,
				Constraint.RelativeToParent (x),
				Constraint.RelativeToParent (y),
				Constraint.RelativeToParent (width),
				Constraint.RelativeToParent (height)
			);
		}

        /// <summary>
        /// x and y give the view's centre, so the left edge is x minus half the width. For example,
        /// x=100 and width=40 put the left edge at 80. Width and height stay fixed.
        /// </summary>
        public static void AddCentered (this RelativeLayout.IRelativeList<View> relativeLayoutChildren, View view, Func<RelativeLayout, double> x, Func<RelativeLayout, double> y, double width, double height)
		{
			relativeLayoutChildren.Add (
				view,
				Constraint.RelativeToParent (p => x(p) - 0.5 * width),
				Constraint.RelativeToParent (p => y(p) - 0.5 * height),
				Constraint.RelativeToParent (p => width),
				Constraint.RelativeToParent (p => height)
			);
		}
    }
}
