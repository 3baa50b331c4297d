/*
 * Shows an image, round or square, with a small change icon on top, and on tap offers an action
 * sheet to take, pick or remove a photo. The tap runs SelectAttachment through the Command set in
 * the constructor. A new photo has its orientation normalized when possible and is stored as
 * Attachment, whose setter updates the displayed image. ImageChanged fires after each change made
 * through the sheet. The page passed in supplies the action sheet.
 */
using App.Platform.Forms;
using App.Platform.Forms.Controls;
using App.Platform.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Brasalia.Core;
using App.Platform.Media;
using App.Platform.Api.Fields;
using System;

namespace Member.Base.Views
{
    public class PickImageControl : CommandRelativeLayout
    {
        /// <summary>
        /// Used only to show the action sheet, so it must be the page that hosts this control.
        /// </summary>
        protected ContentPage page;

        public string Placeholder { get; set; }

        public CircleImage ImageControl { get; set; }

        public Image PhotoImage { get; set; }

        public System.Action ImageChanged { get; set; }

        /// <summary>
        /// xConstraint and yConstraint receive the icon size (30) and return the icon's position,
        /// so the caller decides where the change icon sits over the full-size image.
        /// </summary>
        public PickImageControl(ContentPage page, bool circle, Func<int, Constraint> xConstraint, Func<int, Constraint> yConstraint)
        {
            this.page = page;

            ImageControl = new CircleImage { BorderColor = Color.Black };
            // A square control keeps the same CircleImage type but sets its border radius to zero.
            if (circle == false)
            {
                ImageControl.BorderRadius = 0;
            }
            var size = 30;
            PhotoImage = new Image { Source = "change_image_icon", WidthRequest = size, HeightRequest = size };

            // The image fills the whole layout, from (0,0) to the parent's width and height.
            Children.Add(ImageControl, Constraint.Constant(0), Constraint.Constant(0), Constraint.RelativeToParent(p => p.Width), Constraint.RelativeToParent(p => p.Height));
            Children.Add(PhotoImage, xConstraint(size), yConstraint(size));

            Command = new Command(SelectAttachment);
        }

        public bool enabled = true;

        /// <summary>
        /// Disabling also hides the change icon, and SelectAttachment then returns at once, so the
        /// image cannot be edited.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                PhotoImage.IsVisible = value;
                enabled = value;
            }
        }

        protected virtual async void SelectAttachment()
        {
            if (!Enabled)
            {
                return;
            }

            var Localization = Resolver.Resolve<Localization>();

            // The Remove entry is passed as the destructive button only when the current
            // attachment has a Url; when it is null, the sheet has no destructive button.
            var action = await page.DisplayActionSheet(
                null,
                Localization.FeedbackPage.BottomMenu.Cancel,
                Attachment?.Url != null ? Localization.FeedbackPage.BottomMenu.Remove : null,
                Localization.FeedbackPage.BottomMenu.TakeImage,
                Localization.FeedbackPage.BottomMenu.PickImage);

            // The choice is identified by comparing the returned text with the localized labels,
            // so these labels need to differ from one another.
            if (action == Localization.FeedbackPage.BottomMenu.Cancel)
                return;

            FileResult mediaFile = null;

            // Any exception from picking or capturing ends the method with Attachment unchanged
            // and ImageChanged not raised.
            try
            {
                if (action == Localization.FeedbackPage.BottomMenu.PickImage)
                    mediaFile = await MediaPicker.PickPhotoAsync();

                if (action == Localization.FeedbackPage.BottomMenu.TakeImage)
                    mediaFile = await MediaPicker.CapturePhotoAsync();

                if (action == Localization.FeedbackPage.BottomMenu.Remove)
                {
                    Attachment = null;
                    ImageChanged?.Invoke();
                    return;
                }
            }
            catch (Exception) { return; }

            // A null result, such as a picker closed with no selection, leaves the attachment as
            // it was.
            if (mediaFile != null)
            {
                string path;
                // If orientation normalization throws, the original file path is attached instead.
                try
                {
                    path = await Resolver.Resolve<INormalizeImageOrientation>().NormalizeImage(mediaFile.FullPath);
                }
                catch
                {
                    path = mediaFile.FullPath;
                }
                Attachment = new Attachment
                {
                    Path = path,
                    ContentType = "image/*"
                };
                ImageChanged?.Invoke();
            }
        }

        #region dependency properties

        public Attachment Attachment
        {
            get
            {
                return (Attachment)GetValue(AttachmentProperty);
            }
            set
            {
                SetValue(AttachmentProperty, value);

                // The source falls back from the local Path to the remote Url to Placeholder, so a
                // null attachment, or one with neither value set, shows the placeholder.
                var path = value?.Path ?? value?.Url ?? Placeholder;
                ImageControl.Source = path;
                ImageControl.Aspect = Aspect.AspectFill;
            }
        }

        /// <summary>
        /// The changed callback routes bound values through the Attachment setter so the image
        /// source refreshes. SetValue with an equal value adds no further change notification.
        /// </summary>
        public static BindableProperty AttachmentProperty = BindableProperty.Create(
                        "Attachment", typeof(Attachment),
                        typeof(PickImageControl), new Attachment(),
                        BindingMode.TwoWay, null,
                        new BindableProperty.BindingPropertyChangedDelegate((bindable, oldValue, newValue) =>
                        {
                            ((PickImageControl)bindable).Attachment = (Attachment)newValue;
                        }), null, null, null);

        #endregion
    }
}
