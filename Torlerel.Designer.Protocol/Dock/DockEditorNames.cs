/*
 * Holds the dock editor's name string as one compile-time constant.
 */
namespace Torlerel.Designer.Protocol.Dock
{
    public static class DockEditorNames
    {
        public const string DockEditor = "Torlerel.DockStyle";
        
    }
}
