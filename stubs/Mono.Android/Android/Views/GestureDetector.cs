// Stands in for Mono.Android's Android.Views.GestureDetector: turns a touch down and up into a fling or a single tap.
using System;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        // The platform's defaults in pixels, which the listener-only constructor uses on Android.
        private const float TouchSlop = 8f;
        private const float MinimumFlingVelocity = 50f;

        private readonly IOnGestureListener listener;
        private MotionEvent down;

        public GestureDetector(IOnGestureListener listener)
        {
            this.listener = listener;
        }

        /// <summary>
        /// On the up event: a move past the touch slop fast enough is a fling (velocity in pixels
        /// a second); a move within it is a confirmed single tap.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
            {
                down = e;
                return false;
            }

            if (e.Action != MotionEventActions.Up || down == null)
            {
                return false;
            }

            MotionEvent start = down;
            down = null;
            float dx = e.X - start.X;
            float dy = e.Y - start.Y;
            if (dx * dx + dy * dy <= TouchSlop * TouchSlop)
            {
                return (listener as IOnDoubleTapListener)?.OnSingleTapConfirmed(e) ?? false;
            }

            float seconds = Math.Max(1, e.EventTime - start.EventTime) / 1000f;
            float velocityX = dx / seconds;
            float velocityY = dy / seconds;
            if (Math.Abs(velocityX) < MinimumFlingVelocity && Math.Abs(velocityY) < MinimumFlingVelocity)
            {
                return false;
            }

            return listener.OnFling(start, e, velocityX, velocityY);
        }

        public interface IOnGestureListener
        {
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
        }

        public interface IOnDoubleTapListener
        {
            bool OnSingleTapConfirmed(MotionEvent e);
        }

        public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
        {
            public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                return false;
            }

            public virtual bool OnSingleTapConfirmed(MotionEvent e)
            {
                return false;
            }
        }
    }
}
