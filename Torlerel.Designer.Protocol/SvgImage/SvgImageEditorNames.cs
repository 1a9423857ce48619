/*
 * Holds the SVG image editor's name string as one compile-time constant.
 */
namespace Torlerel.Designer.Protocol.SvgImage
{
    public static class SvgImageEditorNames
    {
        public const string SvgImageEditor = "Torlerel.Drawing.SvgImage";
        
    }
}
