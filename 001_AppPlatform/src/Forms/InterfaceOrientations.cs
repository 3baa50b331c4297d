/*
 * Bit flags over a ulong, so orientations combine; for example, Portrait | LandscapeLeft equals 5.
 */
using System;

namespace App.Platform.Forms
{
    [Flags]
    public enum InterfaceOrientations : ulong
    {
        None = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 4,
        LandscapeRight = 8
    }
}
