/*
 * Draws a circular workout timer with SkiaSharp: a white disc, a ring of twelve arc segments
 * filled up to the current progress, the elapsed time in the centre and the formatted remaining
 * time below it. Update stores the progress and both times, then invalidates the surface so that
 * OnPaintSurface redraws from those fields. OnSizeAllocated sizes the view once, as a square 100
 * units narrower than the first valid width, with a minimum of 240. The two font properties name
 * resources that are loaded on every paint.
 */
using System;
using System.IO;
using App.Platform;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using App.Platform.Services.ResourceService;
using App.Platform.Ioc;
using Xamarin.Forms;

namespace Member.Base.Views
{
    public class WorkoutTimerView : SKCanvasView
    {
        private IResourceDictionaryService _resourceDictionaryService;

        public string FontNameLine1 { get; set; }

        public string FontNameLine2 { get; set; }

        public WorkoutTimerView()
        {
            _resourceDictionaryService = Resolver.Resolve<IResourceDictionaryService>();

            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.End;
        }

        private bool _inited;

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // _inited limits the sizing to one run. Xamarin.Forms reports -1 for a size that is
            // not yet allocated, so those calls are skipped.
            if (!_inited && width > -1 && height > -1)
            {
                _inited = true;

                var size = width - 100;

                // A width of 400 gives a 300 square. A width of 320 would give 220, which is
                // raised to 240, and the view is then centred vertically instead of sitting at the
                // end.
                if (size <= 240)
                {
                    size = 240;
                    VerticalOptions = LayoutOptions.Center;
                }

                HeightRequest = size;
                WidthRequest = size;

                HorizontalOptions = LayoutOptions.Center;
            }
        }

        private float _progress;

        private string _time;

        private string _timeRemaining;

        /// <summary>
        /// p is the filled fraction of the ring, from 0 to 1. pattern is a format string whose {0}
        /// receives the remaining time.
        /// </summary>
        public void Update(float p, long seconds, long remaining, string pattern)
        {
            _progress = p;

            var ts = TimeSpan.FromSeconds(seconds);
            var t = TimeSpan.FromSeconds(remaining);

            // Formatting the ticks as a DateTime shows minutes and seconds only, so 3725 seconds
            // shows as 02:05.
            _time = new DateTime(ts.Ticks).ToString("mm:ss");
            _timeRemaining = string.Format(pattern, new DateTime(t.Ticks).ToString("mm:ss"));

            InvalidateSurface();
        }

        protected override void OnPaintSurface(SKPaintSurfaceEventArgs args)
        {
            base.OnPaintSurface(args);

            var info = args.Info;
            var canvas = args.Surface.Canvas;

            canvas.Clear();

            // Both colours are looked up by key in the global resources on every paint.
            var stroke = _resourceDictionaryService.GetGlobalResource<Color>("ColorsBrasaliaLightGrayD8").ToSKColor();
            var fill = _resourceDictionaryService.GetGlobalResource<Color>("ColorsBrasaliaGray32").ToSKColor();

            using (var backgroundColor = new SKPaint
            {
                Color = SKColors.White,
                Style = SKPaintStyle.Fill,
                IsAntialias = true
            })
            {
                canvas.DrawCircle(info.Rect.MidX, (float)info.Rect.MidY, info.Width * 0.5f, backgroundColor);

                // The stroke is 4% of the canvas width, and the ring rectangle is inset by 0.75 of
                // it. At width 300 the stroke is 12 and the inset is 9, which is more than the
                // half-stroke of 6, so the ring stays inside the canvas.
                var strokeWidth = info.Width * 0.04f;
                var offset = strokeWidth * 0.75f;

                var pFill = new SKPaint() { Style = SKPaintStyle.Stroke, Color = fill, StrokeWidth = strokeWidth, IsAntialias = true };
                var pStroke = new SKPaint() { Style = SKPaintStyle.Stroke, Color = stroke, StrokeWidth = strokeWidth, IsAntialias = true };

                SKPath path = new SKPath();
                SKRect rect = new SKRect(offset, offset, info.Width - offset, info.Height - offset);

                // Skia measures angles in degrees clockwise from 3 o'clock, so -90 is the top.
                // Progress 0.25 gives 0, and progress 1 gives 270, the end of the last segment.
                var progressAngle = -90 + 360 * _progress;

                var segmentCount = 12;
                for (var i = 0; i < segmentCount; i++)
                {
                    // Each segment spans 30 degrees, with 1.5 degrees trimmed at each end to leave
                    // gaps, so 27 degrees of each is visible.
                    var arcSize = 360 / segmentCount;
                    var arcOffset = 1.5f;

                    var start = -90 + i * arcSize;

                    if (start <= progressAngle && start + arcSize >= progressAngle)
                    {
                        // The filled part is scaled into the visible 27 degrees. For progress 0.1
                        // the angle is -54, inside the segment that starts at -60, so mid = -58.5
                        // + (6/30)*27 = -53.1.
                        var mid = start + arcOffset + (progressAngle - start) / arcSize * (arcSize - 2 * arcOffset);
                        path.AddArc(rect, start + arcOffset, mid - start - arcOffset);

                        // Everything gathered so far, earlier segments plus the filled part of
                        // this one, is drawn in the fill colour. The new path then collects the
                        // rest of this segment and all later ones for the stroke colour.
                        canvas.DrawPath(path, pFill);

                        path = new SKPath();

                        path.AddArc(rect, mid, start + arcSize - arcOffset - mid);
                    }
                    else
                    {
                        path.AddArc(rect, start + arcOffset, arcSize - 2 * arcOffset);
                    }
                }

                // When no segment contains the progress angle, nothing was drawn in the fill
                // colour, so the whole ring comes out in the stroke colour.
                canvas.DrawPath(path, pStroke);

                if (!string.IsNullOrEmpty(_time))
                {
                    using (Stream fontStream = ResourceHelper.LoadStreamFromResource(FontNameLine1))
                    {
                        pFill.Typeface = SKTypeface.FromStream(fontStream);

                        pFill.IsStroke = false;
                        pFill.Style = SKPaintStyle.Fill;
                        pFill.TextAlign = SKTextAlign.Center;

                        var textWidth = pFill.MeasureText(_time);
                        // The size scales the measured width to 75% of the canvas, because text
                        // width grows in proportion to size. At size 12, a text 50 wide on a
                        // 300-wide canvas becomes 0.75*300*12/50 = 54.
                        pFill.TextSize = 0.75f * info.Width * pFill.TextSize / textWidth;

                        SKRect textBounds = new SKRect();
                        pFill.MeasureText(_time, ref textBounds);

                        var xText = info.Width / 2;
                        // DrawText places the baseline at y, and the bounds' MidY lies above the
                        // baseline, so subtracting it centres the glyphs vertically at mid-height.
                        var yText = info.Height / 2 - textBounds.MidY;

                        canvas.DrawText(_time, xText, yText, pFill);
                    }
                }

                if (!string.IsNullOrEmpty(_timeRemaining))
                {
                    using (Stream fontStream = ResourceHelper.LoadStreamFromResource(FontNameLine2))
                    {
                        // pFill keeps the fill style and centre alignment set for the first line
                        // when that line was drawn. Resizing from whatever size is current still
                        // works, since the scaling is proportional.
                        pFill.Typeface = SKTypeface.FromStream(fontStream);

                        var textWidth = pFill.MeasureText(_timeRemaining);

                        // This line is sized to 60% of the canvas width and centred at 70% of the
                        // height, below the elapsed time.
                        pFill.TextSize = 0.6f * info.Width * pFill.TextSize / textWidth;

                        SKRect textBounds = new SKRect();
                        pFill.MeasureText(_timeRemaining, ref textBounds);

                        var xText = info.Width / 2;
                        var yText = info.Height * 0.7f - textBounds.MidY;

                        canvas.DrawText(_timeRemaining, xText, yText, pFill);
                    }
                }
            }
        }
    }
}
