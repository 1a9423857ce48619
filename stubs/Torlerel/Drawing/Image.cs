// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System.ComponentModel.Design.Serialization;

namespace Torlerel.Drawing
{
    /// <summary>
    /// An image kept as its encoded resource text, either a project resource (class and name) or
    /// a local resource of the form.
    /// </summary>
    [DesignerSerializer("Torlerel.Designer.Server.ImageCodeDomSerializer, Torlerel.Designer.Server", typeof(CodeDomSerializer))]
    public class Image
    {
        public static readonly Image Empty = new Image();

        public string ResourceName { get; private set; }

        public string ImageSource { get; private set; }

        public string ResourceClassName { get; private set; }

        public static Image FromResource(string content) => new Image { ImageSource = content };

        /// <param name="classAndName">e.g. "Properties.Resources.Logo".</param>
        public static Image FromProjectResource(string classAndName, string content)
        {
            int dot = classAndName.LastIndexOf('.');
            return new Image
            {
                ResourceClassName = dot < 0 ? null : classAndName.Substring(0, dot),
                ResourceName = classAndName.Substring(dot + 1),
                ImageSource = content
            };
        }
    }
}
