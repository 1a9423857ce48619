/*
 * Holds the image editor's name string as one compile-time constant.
 */
namespace Torlerel.Designer.Protocol.Image
{
    public static class ImageEditorNames
    {
        public const string ImageEditor = "Torlerel.Drawing.Image";
        
    }
}
