/*
 * Checks that once the design session applies its type routing, PictureBox's property descriptors
 * report a Torlerel editor for its image, layout and alignment properties.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Torlerel.Controls;
using Torlerel.Designer.Client;
using TorlerelDesigner.Example;
using Xunit;

namespace Torlerel.Designer.Tests
{
    public class StartTests
    {
        [Fact]
        public void TypeRouting_GivesEachTorlerelPropertyItsEditor()
        {
            // Routing must come first, because the assertions read the editors back through
            // TypeDescriptor.
            DesignSession.ApplyTypeRouting();

            var properties = TypeDescriptor.GetProperties(typeof(PictureBox));
            Assert.IsType<ImageEditor>(properties["Image"].GetEditor(typeof(UITypeEditor)));
            Assert.IsType<SvgImageEditor>(properties["SvgImage"].GetEditor(typeof(UITypeEditor)));
            Assert.IsType<DockEditor>(properties["Dock"].GetEditor(typeof(UITypeEditor)));
            Assert.IsType<AnchorEditor>(properties["Anchor"].GetEditor(typeof(UITypeEditor)));
            Assert.IsType<ContentAlignmentEditor>(properties["ImageAlign"].GetEditor(typeof(UITypeEditor)));
        }
    }
}
