/*
 * Entry with extra bindable settings for padding, border, border color and corner radius, which
 * only carry values for a platform renderer to draw. Two properties are mapped onto Entry's own:
 * XAlign onto HorizontalTextAlignment and IOSReturnKey onto ReturnType.
 */
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
    /// <summary>
    /// Entry with padding, an optional rounded border and a return key; the platform renderer
    /// draws the padding and border.
    /// </summary>
    public class ExtendedEntry : Entry
    {
        /// <summary>
        /// The values are those of Xamarin.Forms.ReturnType.
        /// </summary>
        public enum IOSReturnKeyEnum
        {
            /// <summary>
            /// Each member takes the number of the matching ReturnType, so IOSReturnKey can cast in
            /// both directions; a ReturnType with no member here reads back as an unnamed enum
            /// value.
            /// </summary>
            Default = (int)Xamarin.Forms.ReturnType.Default,
            Go = (int)Xamarin.Forms.ReturnType.Go,
            Next = (int)Xamarin.Forms.ReturnType.Next
        }

        /// <summary>
        /// The value is pushed only when XAlign changes, and only one way: setting
        /// HorizontalTextAlignment directly leaves XAlign as it was.
        /// </summary>
        public static readonly BindableProperty XAlignProperty =
            BindableProperty.Create(nameof(XAlign), typeof(TextAlignment), typeof(ExtendedEntry), TextAlignment.Start,
                                    propertyChanged: (b, o, n) => ((Entry)b).HorizontalTextAlignment = (TextAlignment)n);

        public static readonly BindableProperty HasBorderProperty =
            BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(ExtendedEntry), false);

        /// <summary>
        /// Nullable and created without a default, so it starts as null, which is distinct from
        /// every Color.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color?), typeof(ExtendedEntry));

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(ExtendedEntry), 0f);

        /// <summary>
        /// A new bindable of this class, separate from any padding Entry itself may have.
        /// </summary>
        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ExtendedEntry), default(Thickness));

        public TextAlignment XAlign
        {
            get => (TextAlignment)GetValue(XAlignProperty);
            set => SetValue(XAlignProperty, value);
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
        }

        public Color? BorderColor
        {
            get => (Color?)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>
        /// Corner radius of the border in dp.
        /// </summary>
        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        /// <summary>
        /// Space around the text in dp.
        /// </summary>
        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        /// <summary>
        /// Holds no value of its own: setting Next sets ReturnType to Next, and changing ReturnType
        /// changes what this returns.
        /// </summary>
        public IOSReturnKeyEnum IOSReturnKey
        {
            get => (IOSReturnKeyEnum)ReturnType;
            set => ReturnType = (ReturnType)value;
        }
    }
}
