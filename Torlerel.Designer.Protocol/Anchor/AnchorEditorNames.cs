/*
 * Holds the anchor editor's name string as one compile-time constant.
 */
namespace Torlerel.Designer.Protocol.Anchor
{
    public static class AnchorEditorNames
    {
        public const string AnchorEditor = "Torlerel.AnchorStyles";
        
    }
}
