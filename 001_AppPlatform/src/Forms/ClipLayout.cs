/*
 * Adds attached properties that clip a view to a rounded rectangle and can draw a border outline
 * over it. Changing CornerRadius, StrokeThickness or Stroke recomputes the clip at once if the
 * view's size is known; otherwise it waits for SizeChanged. UpdateLayout sets the clip geometry
 * and, when a thickness above -1 is set and the view is a Layout<View>, adds an input-transparent
 * stroke path to the layout's children, replacing the previous one.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace App.Platform.Forms
{
    public class ClipLayout
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached(propertyName: "CornerRadius", returnType: typeof(CornerRadius), declaringType: typeof(ClipLayout), defaultValue: default(CornerRadius), defaultBindingMode: BindingMode.OneWay, propertyChanged: CornerRadiusPropertyChanged);

        /// <summary>
        /// The default of -1 means no border; any value above -1, including 0, makes UpdateLayout
        /// draw the outline.
        /// </summary>
        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.CreateAttached(propertyName: "StrokeThickness", returnType: typeof(float), declaringType: typeof(ClipLayout), defaultValue: -1f, defaultBindingMode: BindingMode.OneWay, propertyChanged: CornerRadiusPropertyChanged);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.CreateAttached(propertyName: "Stroke", returnType: typeof(Color), declaringType: typeof(ClipLayout), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged: CornerRadiusPropertyChanged);

        /// <summary>
        /// This property has no change callback, so setting it alone does not re-run the layout
        /// update.
        /// </summary>
        public static readonly BindableProperty UseTriangleProperty =
            BindableProperty.CreateAttached(propertyName: "UseTriangle", returnType: typeof(bool), declaringType: typeof(ClipLayout), defaultValue: false, defaultBindingMode: BindingMode.OneWay);

        public static CornerRadius GetCornerRadius(BindableObject view) => (CornerRadius)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, object value) => view.SetValue(CornerRadiusProperty, value);

        public static float GetStrokeThickness(BindableObject view) => (float)view.GetValue(StrokeThicknessProperty);

        public static void SetStrokeThickness(BindableObject view, object value) => view.SetValue(StrokeThicknessProperty, value);

        public static Color GetStroke(BindableObject view) => (Color)view.GetValue(StrokeProperty);

        public static void SetStroke(BindableObject view, object value) => view.SetValue(StrokeProperty, value);

        public static bool GetUseTriangle(BindableObject view) => (bool)view.GetValue(UseTriangleProperty);

        public static void SetUseTriangle(BindableObject view, object value) => view.SetValue(UseTriangleProperty, value);

        private static void CornerRadiusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (View)bindable;
            if (control == null)
            {
                return;
            }

            // A negative WidthRequest or HeightRequest means none was requested, so the rendered
            // Width and Height are used instead.
            var w = control.WidthRequest < 0 ? control.Width : control.WidthRequest;
            var h = control.HeightRequest < 0 ? control.Height : control.HeightRequest;

            if (w > 0 && h > 0)
            {
                UpdateLayout(control);
            }
            else
            {
                // Before the first layout pass the size is still unknown, so the update runs from
                // SizeChanged. That handler stays attached and redraws on every later resize.
                control.SizeChanged += Control_SizeChanged;
            }
        }

        private static void Control_SizeChanged(object sender, EventArgs e)
        {
            UpdateLayout((View)sender);
        }

        /// <summary>
        /// Also runs from SizeChanged, so it checks the size again and does nothing while either
        /// dimension is 0 or less.
        /// </summary>
        private static void UpdateLayout(View control)
        {
            var w = control.WidthRequest < 0 ? control.Width : control.WidthRequest;
            var h = control.HeightRequest < 0 ? control.Height : control.HeightRequest;

            if (w <= 0 || h <= 0)
            {
                return;
            }

            var cornerRadius = GetCornerRadius(control);

            var useTriangle = GetUseTriangle(control);

            control.Clip = new RoundRectangleGeometry(cornerRadius, new Rect(0, 0, w, h));

            var strokeThickness = GetStrokeThickness(control);

            // The outline is traced clockwise from the end of the top-left arc, with an arc only
            // at corners whose radius is above 0. For example, w=100, h=50 and all radii 10 gives
            // (10,0) to (90,0), an arc to (100,10), then (100,40), an arc to (90,50), then
            // (10,50), an arc to (0,40), then (0,10), and an arc back to (10,0).
            if (strokeThickness > -1)
            {
                var pathSegments = new PathSegmentCollection();

                pathSegments.Add(new LineSegment(new Point(w - cornerRadius.TopRight, 0)));

                if (cornerRadius.TopRight > 0)
                {
                    pathSegments.Add(new ArcSegment(
                        new Point(w, cornerRadius.TopRight),
                        new Size(cornerRadius.TopRight, cornerRadius.TopRight),
                        0,
                        SweepDirection.Clockwise,
                        false));
                }

                pathSegments.Add(new LineSegment(new Point(w, h - cornerRadius.BottomRight)));

                if (cornerRadius.BottomRight > 0)
                {
                    pathSegments.Add(new ArcSegment(
                        new Point(w - cornerRadius.BottomRight, h),
                        new Size(cornerRadius.BottomRight, cornerRadius.BottomRight),
                        0,
                        SweepDirection.Clockwise,
                        false));
                }

                pathSegments.Add(new LineSegment(new Point(cornerRadius.BottomLeft, h)));

                if (cornerRadius.BottomLeft > 0)
                {
                    pathSegments.Add(new ArcSegment(
                        new Point(0, h - cornerRadius.BottomLeft),
                        new Size(cornerRadius.BottomLeft, cornerRadius.BottomLeft),
                        0,
                        SweepDirection.Clockwise,
                        false));
                }

                pathSegments.Add(new LineSegment(new Point(0, cornerRadius.TopLeft)));

                if (cornerRadius.TopLeft > 0)
                {
                    pathSegments.Add(new ArcSegment(
                        new Point(cornerRadius.TopLeft, 0),
                        new Size(cornerRadius.TopLeft, cornerRadius.TopLeft),
                        0,
                        SweepDirection.Clockwise,
                        false));
                }

                // Ends on the start point; because IsFilled is false, this final line covers the
                // gap when the top-left radius is 0.
                pathSegments.Add(new LineSegment(new Point(cornerRadius.TopLeft, 0)));

                var figure = new PathFigure
                {
                    IsFilled = false,
                    StartPoint = new Point(cornerRadius.TopLeft, 0),
                    Segments = pathSegments
                };

                var path = new Path { AutomationId = "path_stroke", InputTransparent = true, Data = new PathGeometry(new PathFigureCollection { figure }), StrokeThickness = strokeThickness, Stroke = new SolidColorBrush(GetStroke(control)) };
                // Only layouts can host the stroke path as a child, so other views get the clip
                // but no border.
                if (control is Layout<View> layout)
                {
                    // The AutomationId tag finds the path drawn last time, so repeated updates
                    // replace the border instead of stacking copies.
                    var existingPath = layout.Children.FirstOrDefault(x => x.AutomationId == "path_stroke");
                    if (existingPath != null)
                    {
                        layout.Children.Remove(existingPath);
                    }
                    // Negative margins equal to the layout's padding stretch the path to the full
                    // bounds used for the clip.
                    path.Margin = new Thickness(-layout.Padding.Left, -layout.Padding.Top, -layout.Padding.Right, -layout.Padding.Bottom);
                    layout.Children.Add(path);
                }
            }
        }
    }
}
