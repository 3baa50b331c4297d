// Stands in for Mono.Android's Android.Graphics.Path: the rounded rectangles a path is made of, kept as added.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
        private readonly List<(RectF Rect, float Rx, float Ry)> roundRects = new List<(RectF Rect, float Rx, float Ry)>();

        public bool IsEmpty => roundRects.Count == 0;

        public void Reset()
        {
            roundRects.Clear();
        }

        /// <summary>
        /// The direction is ignored in this stub, unlike Android, where it sets the contour's
        /// winding.
        /// </summary>
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir)
        {
            roundRects.Add((rect, rx, ry));
        }

        public sealed class Direction : Java.Lang.Object
        {
            public static readonly Direction Cw = new Direction();

            public static readonly Direction Ccw = new Direction();

            private Direction()
            {
            }
        }
    }
}
