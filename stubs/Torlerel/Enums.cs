// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System;

namespace Torlerel
{
    public enum DockStyle
    {
        None = 0,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }

    [Flags]
    public enum AnchorStyles
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8
    }

    public enum ContentAlignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024
    }
}
