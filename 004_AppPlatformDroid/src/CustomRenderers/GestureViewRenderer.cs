/*
 * Turns touches on a Frame-based GestureView into swipe and tap events. Every touch goes to an
 * Android GestureDetector, whose listener calls TriggerSwiped on a fling and TriggerTapped on a
 * confirmed single tap.
 */
using Android.Views;
using App.Platform.Forms;
using Xamarin.Forms.Platform.Android;

namespace App.Platform.Droid.CustomRenderers
{
    public class GestureViewRenderer : FrameRenderer
    {
        protected FlingListener gestureListener;
        protected GestureDetector gestureDetector;

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returning true takes the whole gesture, so the later move and up events that the
            // detector needs to recognise a fling keep arriving here.
            gestureDetector.OnTouchEvent(e);

            return true;
        }

        public GestureViewRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);
            // The listener and detector are created once. Only their target changes when the
            // element is replaced, and the target becomes null if the new element is not a
            // GestureView.
            if (gestureListener == null)
            {
                gestureListener = new FlingListener();
                gestureDetector = new GestureDetector(gestureListener);
            }

            gestureListener.GestureView = e.NewElement as GestureView;
        }

        public class FlingListener : GestureDetector.SimpleOnGestureListener
        {
            public GestureView GestureView { get; set; }

            public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
            {
                GestureView.TriggerSwiped();
                return true;
            }

            public override bool OnSingleTapConfirmed(MotionEvent e)
            {
                GestureView.TriggerTapped();
                return true;
            }
        }
    }
}
