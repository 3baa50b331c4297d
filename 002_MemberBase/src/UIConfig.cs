/*
 * Holds app-wide static UI switches and tutorial image sets. It also provides a string extension
 * that upper-cases text only when capitalized subtitles are on.
 */
namespace Member.Base
{
    public static class UIConfig
    {
        /// <summary>
        /// The getter is private, so only ToUpperIfConfigured reads it.
        /// </summary>
        public static bool UseCapitalizedSubtitles
        {
            private get;
            set;
        }

        /// <summary>
        /// Null text stays null whether or not the switch is on.
        /// </summary>
        public static string ToUpperIfConfigured(this string text)
        {
            if (!UseCapitalizedSubtitles)
            {
                return text;
            }

            return text?.ToUpper();
        }

        public static bool IsProgressiveBottomBar { get; set; }

        public static bool IsRegionedLocationsBottomFilter { get; set; }

        public static bool IsSocialsOnMenuLayout { get; set; }

        public static bool IsGroupShortNameBindingEnabled { get; set; }

        public static TutorialImageSet[] TutorialAssets { get; set; }

        public class TutorialImageSet
        {
            public double Ratio { get; set; }

            public string[] Asset { get; set; }
        }

        public static bool IsBottomTabBarEnabled { get; set; }
    }
}
