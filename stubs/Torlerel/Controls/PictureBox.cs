// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System.ComponentModel.Design.Serialization;
using System.Drawing;

namespace Torlerel.Controls
{
    [DesignerSerializer("Torlerel.Designer.Server.PictureBoxCodeDomSerializer, Torlerel.Designer.Server", typeof(CodeDomSerializer))]
    public class PictureBox : BaseControl
    {
        public Drawing.Image Image { get; set; }

        public Drawing.SvgImage SvgImage { get; set; }

        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;

        public PointF RotationOriginPoint { get; set; }
    }
}
