// Stands in for Mono.Android's Android.Views.MotionEvent: one touch event, where and when it happened.
namespace Android.Views
{
    public sealed class MotionEvent : Java.Lang.Object
    {
        private MotionEvent()
        {
        }

        public long DownTime { get; private set; }

        public long EventTime { get; private set; }

        public MotionEventActions Action { get; private set; }

        public float X { get; private set; }

        public float Y { get; private set; }

        public int MetaState { get; private set; }

        /// <summary>
        /// Each call makes a new event; Android's pool and Recycle are absent here.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent
            {
                DownTime = downTime,
                EventTime = eventTime,
                Action = action,
                X = x,
                Y = y,
                MetaState = metaState
            };
        }
    }
}
