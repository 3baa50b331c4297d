// Stands in for Mono.Android's Android.Graphics.Canvas: what View.Draw paints on; there is no screen to paint here, so only the save and clip state is kept.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        private readonly Stack<Path> saved = new Stack<Path>();
        private Path clip;

        /// <summary>
        /// Returns the count to restore to, 1 for the first save, as on Android.
        /// </summary>
        public int Save()
        {
            saved.Push(clip);
            return saved.Count;
        }

        public void RestoreToCount(int saveCount)
        {
            while (saved.Count >= saveCount)
            {
                clip = saved.Pop();
            }
        }

        /// <summary>
        /// True when the clip that results is not empty.
        /// </summary>
        public bool ClipPath(Path path)
        {
            clip = path;
            return !path.IsEmpty;
        }

        public void DrawPath(Path path, Paint paint)
        {
        }
    }
}
