using Xamarin.Forms;

namespace Member.Base.Views
{
    /// <summary>
    /// A bar of controls along the bottom of a page. Pages call Update to refresh it and
    /// Update(object) to hand it news such as a result count.
    /// </summary>
    public class BaseBottomToolbar : StackLayout
    {
        public BaseBottomToolbar()
        {
            Orientation = StackOrientation.Horizontal;
            StyleClass = new[] { "BottomToolbar" };
        }

        public virtual string Title { get; set; }

        public virtual void Update()
        {
        }

        public virtual void Update(object obj)
        {
        }
    }
}
