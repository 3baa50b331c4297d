// Stands in for Mono.Android's Android.Content.Res.Resources: the resource tables, the display's metrics and the configuration.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Resource ids by "package:type/name". The platform's own ids (package "android") that the
        /// widgets here use are listed; the app's ids are added by whoever knows them (the
        /// generated Resource class).
        /// </summary>
        public static readonly Dictionary<string, int> Identifiers = new Dictionary<string, int>
        {
            ["android:id/search_plate"] = 0x01020301,
            ["android:id/search_mag_icon"] = 0x01020302
        };

        /// <summary>
        /// Layout id to a builder of the views the layout file describes; added with the ids.
        /// </summary>
        public static readonly Dictionary<int, Func<Context, View>> Layouts = new Dictionary<int, Func<Context, View>>();

        /// <summary>
        /// Dimension id to its value in dp; added with the ids.
        /// </summary>
        public static readonly Dictionary<int, float> Dimensions = new Dictionary<int, float>();

        internal Resources()
        {
        }

        /// <summary>
        /// A 1080 x 1920 pixel phone screen at density 3, the display Xamarin.Essentials reports.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { Density = 3f, WidthPixels = 1080, HeightPixels = 1920 };

        public Configuration Configuration { get; } = new Configuration();

        /// <summary>
        /// name is "package:type/entry", and a part it leaves out comes from defType or defPackage.
        /// 0 means no such resource.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            int colon = name.IndexOf(':');
            string package = colon < 0 ? defPackage : name.Substring(0, colon);
            string rest = name.Substring(colon + 1);
            int slash = rest.IndexOf('/');
            string type = slash < 0 ? defType : rest.Substring(0, slash);
            string entry = rest.Substring(slash + 1);

            return Identifiers.TryGetValue(package + ":" + type + "/" + entry, out int id) ? id : 0;
        }

        /// <summary>
        /// The dimension in whole pixels, rounded; an unknown id throws, as on Android.
        /// </summary>
        public int GetDimensionPixelSize(int id)
        {
            return (int) (Dimensions[id] * DisplayMetrics.Density + 0.5f);
        }
    }
}
