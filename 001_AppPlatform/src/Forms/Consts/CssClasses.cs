/*
 * Keeps the style class names in one place as constants, so views set them without spelling
 * mistakes; renaming a value only works together with the matching change in the style sheets.
 */
namespace App.Platform.Forms.Consts
{
    /// <summary>
    /// Style class names shared by the views and the style sheets.
    /// </summary>
    public static class CssClasses
    {
        /// <summary>
        /// Classes for the action view and its variants: read-only, read-only on a detail page, add
        /// to calendar and extended button action.
        /// </summary>
        public const string ActionView = "ActionView";
        public const string ActionViewAddToCalendar = "ActionViewAddToCalendar";
        public const string ActionViewDetailPageReadonly = "ActionViewDetailPageReadonly";
        public const string ActionViewExtendedButtonAction = "ActionViewExtendedButtonAction";
        public const string ActionViewReadonly = "ActionViewReadonly";
        /// <summary>
        /// Classes for the period view's layout, its label and its previous, next and today
        /// buttons.
        /// </summary>
        public const string StackLayoutPeriodView = "StackLayoutPeriodView";
        public const string StackLayoutPeriodViewButtonNextPeriod = "StackLayoutPeriodViewButtonNextPeriod";
        public const string StackLayoutPeriodViewButtonPreviousPeriod = "StackLayoutPeriodViewButtonPreviousPeriod";
        public const string StackLayoutPeriodViewButtonTodayButton = "StackLayoutPeriodViewButtonTodayButton";
        public const string StackLayoutPeriodViewLabel = "StackLayoutPeriodViewLabel";
        public const string StackLayoutPeriodViewToday = "StackLayoutPeriodViewToday";
    }
}
