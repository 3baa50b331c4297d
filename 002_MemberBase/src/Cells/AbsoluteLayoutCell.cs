/*
 * Defers a cell's children until real dimensions are known. SetupUI installs a
 * CustomAbsoluteLayout that holds the cell. On its first size allocation with non-negative width
 * and height, the layout calls back into AddChildrenAndLayout before running the normal layout.
 */
using App.Platform.Forms;
using Xamarin.Forms;
using ViewCell = App.Platform.Forms.ViewCell;

namespace Member.Base.Cells
{
    public class AbsoluteLayoutCell : ViewCell
    {
        protected override void SetupUI()
        {
            View = new CustomAbsoluteLayout(this);
        }

        /// <summary>
        /// Empty here; if an override adds no children, it is called again on each later
        /// allocation.
        /// </summary>
        protected virtual void AddChildrenAndLayout(double width, double height)
        {
        }

        protected class CustomAbsoluteLayout : AbsoluteLayout
        {
            protected AbsoluteLayoutCell cell;

            public CustomAbsoluteLayout(AbsoluteLayoutCell cell)
            {
                this.cell = cell;
            }

            protected override void OnSizeAllocated(double width, double height)
            {
                if (width < 0 || height < 0)
                {
                    return;
                }

                if (Children.Count == 0)
                {
                    cell.AddChildrenAndLayout(width, height);
                }

                base.OnSizeAllocated(width, height);
            }

            /// <summary>
            /// Returning false keeps children added during OnSizeAllocated from invalidating the
            /// layout again.
            /// </summary>
            protected override bool ShouldInvalidateOnChildAdded(View child)
            {
                return false;
            }
        }
    }
}
