// Stands in for Mono.Android's Android.Views enums: visibility, gravity, system UI, touch actions, text alignment and window flags.
using System;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 0x10,
        Center = 0x11,
        Bottom = 0x50
    }

    [Flags]
    public enum SystemUiFlags
    {
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        LayoutStable = 0x100,
        LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400,
        ImmersiveSticky = 0x1000
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1
    }

    /// <summary>
    /// Only these three of Android's actions are defined here; Cancel and the pointer actions are
    /// not.
    /// </summary>
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    [Flags]
    public enum WindowManagerFlags
    {
        DimBehind = 0x2,
        NotFocusable = 0x8,
        NotTouchModal = 0x20,
        AltFocusableIm = 0x20000
    }
}
