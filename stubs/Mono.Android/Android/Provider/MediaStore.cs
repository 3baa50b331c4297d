// Stands in for Mono.Android's Android.Provider.MediaStore: the media provider's content URI and column names for audio.
namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public sealed class Audio : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/audio/media");

                public static class InterfaceConsts
                {
                    public const string Artist = "artist";
                    public const string DisplayName = "_display_name";
                    public const string Duration = "duration";
                    public const string IsMusic = "is_music";
                    public const string Title = "title";
                }
            }
        }
    }
}
