// Stands in for Mono.Android's Android.Content.Res.Configuration: the device's settings that resources depend on; the user's font size is the default.
namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        /// <summary>
        /// The user's font size as a factor of the normal size.
        /// </summary>
        public float FontScale { get; set; } = 1f;
    }
}
