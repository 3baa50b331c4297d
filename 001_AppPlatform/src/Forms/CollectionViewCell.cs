/*
 * Base content view for collection items. Whenever a non-null binding context arrives, it stores
 * the context as Model, passes it to the OnModelUpdated hook and closes any open swipe actions.
 * SetupUI is called from the constructor, so a subclass override runs before that subclass's own
 * constructor body.
 */
using Xamarin.Forms;
using App.Platform.Forms.Helpers;
using App.Platform.Forms.Controls;

namespace App.Platform.Forms
{
    public class CollectionViewCell : ContentView
    {
        public TintImage ArrowImage { get; set; }
        
        public CollectionViewCell()
        {
            SetupUI();
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (BindingContext != null)
            {
                Model = BindingContext;
                OnModelUpdated(BindingContext);
                // Closing the action view keeps swipe actions that were opened for the previous
                // context from staying open on the new one.
                CloseActionView();
            }
        }

        public object Model { get; set; }

        private void CloseActionView()
        {
            if (Content is SwipeToView contentView)
            {
                contentView.DismissActionView();
            }
        }
        
        protected virtual void SetupUI()
        {
        }

        protected virtual void OnModelUpdated(object model)
        {

        }

        /// <summary>
        /// Creates the arrow image on first call and then returns the same instance.
        /// </summary>
        protected virtual Image GetArrowImage()
        {
            if (ArrowImage == null)
            {
                ArrowImage = new TintImage
                {
                    StyleClass = new [] { "ImageViewCellArrowImage" },
                    ClassId = "ViewCellArrowImage"
                };
            }

            return ArrowImage;
        }

        public bool ShouldHighLight { get; set; }

        public virtual void SetBindings(params string[] propNameBindings)
        {
        }
    }
}
