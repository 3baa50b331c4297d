// Stands in for Mono.Android's Android.Util.DisplayMetrics: the display's size in pixels and its density.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; }

        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }
    }
}
