// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System.ComponentModel.Design.Serialization;
using Torlerel.TypeConverters;

namespace Torlerel.Drawing
{
    /// <summary>
    /// An SVG image; SvgSource holds the plain SVG text, decoded from the encoded resource text.
    /// </summary>
    [DesignerSerializer("Torlerel.Designer.Server.SvgImageCodeDomSerializer, Torlerel.Designer.Server", typeof(CodeDomSerializer))]
    public class SvgImage
    {
        public static readonly SvgImage Empty = new SvgImage();

        public string ResourceName { get; private set; }

        public string SvgSource { get; private set; }

        public string ResourceClassName { get; private set; }

        public static SvgImage FromResource(string content)
            => new SvgImage { SvgSource = SvgImageTypeConverter.DecodeBase64ToSvg(content) };

        /// <param name="classAndName">e.g. "Properties.Resources.Logo".</param>
        public static SvgImage FromProjectResource(string classAndName, string content)
        {
            int dot = classAndName.LastIndexOf('.');
            return new SvgImage
            {
                ResourceClassName = dot < 0 ? null : classAndName.Substring(0, dot),
                ResourceName = classAndName.Substring(dot + 1),
                SvgSource = SvgImageTypeConverter.DecodeBase64ToSvg(content)
            };
        }
    }
}
