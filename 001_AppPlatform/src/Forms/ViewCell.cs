/*
 * Base cell that builds its view once at construction and refills it whenever a non-null binding
 * context arrives, keeping that context as Model.
 */
using App.Platform.Forms.Controls;
using Xamarin.Forms;

namespace App.Platform.Forms
{
    /// <summary>
    /// Base for list view cells. Subclasses build their view in SetupUI or their constructor and
    /// fill it in OnModelUpdated.
    /// </summary>
    public class ViewCell : Xamarin.Forms.ViewCell
    {
        public TintImage ArrowImage { get; set; }

        public Label NameLabel { get; set; }

        public object Model { get; set; }

        public ViewCell()
        {
            // Runs from the base constructor, so a subclass override executes before that
            // subclass's own constructor body.
            SetupUI();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null context leaves Model and the shown values as they were.
            if (BindingContext != null)
            {
                Model = BindingContext;
                OnModelUpdated(BindingContext);
            }
        }

        protected virtual void SetupUI()
        {
        }

        protected virtual void OnModelUpdated(object model)
        {
        }

        protected virtual Image GetArrowImage()
        {
            // Made on the first call and reused on later calls.
            if (ArrowImage == null)
            {
                ArrowImage = new TintImage
                {
                    StyleClass = new[] { "ImageViewCellArrowImage" },
                    ClassId = "ViewCellArrowImage"
                };
            }

            return ArrowImage;
        }

        /// <summary>
        /// The base does nothing with the names.
        /// </summary>
        public virtual void SetBindings(params string[] propNameBindings)
        {
        }
    }
}
