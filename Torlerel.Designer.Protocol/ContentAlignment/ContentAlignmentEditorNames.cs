/*
 * Holds the content alignment editor's name string as one compile-time constant.
 */
namespace Torlerel.Designer.Protocol.ContentAlignment
{
    public static class ContentAlignmentEditorNames
    {
        public const string ContentAlignmentEditor = "Torlerel.ContentAlignment";
        
    }
}
