// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
namespace Torlerel.Controls
{
    /// <summary>
    /// Docks and anchors with Torlerel's own enums, whose numbers are those of Windows Forms.
    /// </summary>
    public class BaseControl : System.Windows.Forms.Control
    {
        public new DockStyle Dock
        {
            get => (DockStyle)base.Dock;
            set => base.Dock = (System.Windows.Forms.DockStyle)value;
        }

        public new AnchorStyles Anchor
        {
            get => (AnchorStyles)base.Anchor;
            set => base.Anchor = (System.Windows.Forms.AnchorStyles)value;
        }
    }
}
