/*
 * Tests ImageEditorVMClient and the image resource dialog against files that a TestProject writes:
 * project resx files, the form's own Form1.resx and loose image files. The client resolves images
 * by project resource and resx path, by local name from its in-memory list and the form resx, and
 * from an Image value back to its source.
 */
using System.IO;
using System.Linq;
using Torlerel.Controls;
using Torlerel.Designer.Client;
using Torlerel.Designer.Client.Image;
using Torlerel.Designer.Protocol;
using Xunit;
using Image = Torlerel.Drawing.Image;

namespace Torlerel.Designer.Tests
{
    public class ImageTests
    {
        [Fact]
        public void ProjectResource_IsSelected_AndShownAsCurrentWhenOpenedAgain()
        {
            using (var project = new TestProject())
            {
                var resx = project.WriteResx("Properties/Resources.resx", ("Logo", TestProject.EncodedRedPng()));
                var vmClient = ImageEditorVMClient.Create(project.Session.Services);

                // The test expects the class name Properties.Resources for
                // Properties/Resources.resx, folders and file name joined by dots with no root
                // namespace. A name that is not in the file gives null.
                var image = (Image)vmClient.SelectProjectResource("Logo", resx);
                Assert.Null(vmClient.SelectProjectResource("Missing", resx));

                Assert.Equal("Properties.Resources", image.ResourceClassName);
                var current = vmClient.GetCurrentInfo(image);
                Assert.Equal("Logo", current.ResourceName);
                Assert.Equal(TestProject.EncodedRedPng(), current.ImageSource);
            }
        }

        [Fact]
        public void ProjectResourceDelete_RewritesTheResx_AndRegeneratesItsDesignerCode()
        {
            using (var project = new TestProject())
            {
                var resx = project.WriteResx("Properties/Resources.resx", ("Logo", TestProject.EncodedRedPng()), ("Photo", TestProject.EncodedRedPng()));
                var vmClient = ImageEditorVMClient.Create(project.Session.Services);

                // The dialog must be shown before the click, because Button.PerformClick does
                // nothing on a control that cannot be selected, and a hidden one cannot.
                using (var dialog = new ImageResourceDialog(null, "Logo", true, null, "Properties.Resources", TestProject.EncodedRedPng(), vmClient))
                {
                    dialog.Show();
                    ((System.Windows.Forms.Button)dialog.Controls.Find("btnDelete", true).Single()).PerformClick();
                }

                using (var reader = new System.Resources.ResXResourceReader(resx))
                {
                    var entries = reader.Cast<System.Collections.DictionaryEntry>().ToList();
                    // Only Photo remains, with its encoded value kept, so the delete rewrote the
                    // file entry by entry.
                    Assert.Equal(new object[] { "Photo" }, entries.Select(e => e.Key));
                    Assert.Equal(TestProject.EncodedRedPng(), entries[0].Value);
                }
                var designerCode = File.ReadAllText(Path.Combine(project.Root, "Properties", "Resources.Designer.cs"));
                // The regenerated Resources.Designer.cs holds a string property per entry, and
                // Logo appears nowhere in it.
                Assert.Contains("internal static string Photo", designerCode);
                Assert.DoesNotContain("Logo", designerCode);
            }
        }

        [Fact]
        public void ProjectPaths_FindTheFormResx_TheNearestResources_AndTheRootNamespace()
        {
            // The project folder is src/app under the test root, so Properties/Resources.resx at
            // the root lies two levels above it and is still taken as the nearest one.
            using (var project = new TestProject(Path.Combine("src", "app")))
            {
                var resources = project.WriteResx("Properties/Resources.resx", ("Logo", TestProject.EncodedRedPng()));

                var paths = ImageEditorVMClient.Create(project.Session.Services).RefreshProjectPaths();

                Assert.Equal(project.Folder, paths.ProjectDir);
                Assert.Equal(project.FormResx, paths.FormResx);
                Assert.Equal(resources, paths.ResourcesResx);
                Assert.Equal("SampleApp", paths.RootNamespace);

                // A Resources.resx in the project's own Properties folder is nearer, so a fresh
                // client's refresh picks it over the one at the root.
                var own = project.WriteResx(Path.Combine("src", "app", "Properties", "Resources.resx"), ("Logo", TestProject.EncodedRedPng()));
                Assert.Equal(own, ImageEditorVMClient.Create(project.Session.Services).RefreshProjectPaths().ResourcesResx);
            }
        }

        [Fact]
        public void ProjectResxFiles_LeaveOutTheFormResx_BuildFolders_AndFormsWithCode()
        {
            using (var project = new TestProject())
            {
                // Form1.resx is the form's own resx, bin and obj are build output, and
                // Forms/Other.resx gets an Other.cs beside it, which marks it as a form's resx.
                // Only Icons and Properties remain.
                foreach (var resx in new[] { "Form1.resx", "Properties/Resources.resx", "Icons/Icons.resx", "bin/Debug/Resources.resx", "obj/Debug/Resources.resx", "Forms/Other.resx" })
                    project.WriteResx(resx, ("Logo", TestProject.EncodedRedPng()));
                project.WriteFile("Forms/Other.cs", new byte[0]);

                var files = ImageEditorVMClient.Create(project.Session.Services).RefreshResxFileList(project.FormResx).Files;

                // The names are sorted before comparing, so the order in which the files are found
                // does not matter.
                Assert.Equal(new[] { "Icons.Icons", "Properties.Resources" }, files.Select(f => f.ResourceClassName).OrderBy(n => n));
            }
        }

        [Fact]
        public void LocalResources_ListMemoryFirst_ThenFormResxImagesOnce()
        {
            using (var project = new TestProject())
            {
                var png = project.WriteFile("logo.png", TestProject.RedPng());
                // LOGO differs from the memory entry logo only in case, and Title holds text
                // rather than an image, so neither shows up in the combined list.
                project.WriteResx("Form1.resx", ("LOGO", TestProject.EncodedRedPng()), ("Photo", TestProject.EncodedRedPng()), ("Title", "plain text"));
                var vmClient = ImageEditorVMClient.Create(project.Session.Services);
                vmClient.AddLocalResource("logo", png);
                vmClient.AddLocalResource("icon", png);
                // ghost points to a file that does not exist, and the test expects it to be absent
                // from the list.
                vmClient.AddLocalResource("ghost", Path.Combine(project.Root, "missing.png"));

                Assert.Equal(new[] { "logo", "icon" }, vmClient.ListLocalResources().Items.Select(i => i.ResourceName));
                var withResx = vmClient.ListLocalWithResx(project.FormResx).Items;
                Assert.Equal(new[] { "logo", "icon", "Photo" }, withResx.Select(i => i.ResourceName));
                Assert.All(withResx, item => Assert.Equal(ResourceScope.Local, item.Scope));

                vmClient.DeleteLocalResource("icon");
                Assert.Equal(new[] { "logo" }, vmClient.ListLocalResources().Items.Select(i => i.ResourceName));
            }
        }

        [Fact]
        public void LocalSelection_TakesMemory_ThenTheFormResx_AndNothingForAnUnknownName()
        {
            using (var project = new TestProject())
            {
                project.WriteResx("Form1.resx", ("Photo", "Mufiydata:image/png;base64,AAAA"));
                var vmClient = ImageEditorVMClient.Create(project.Session.Services);
                vmClient.AddLocalResource("logo", project.WriteFile("logo.png", TestProject.RedPng()));

                // A memory entry needs no resx path. Adding the PNG file stored it in the encoded
                // form that EncodedRedPng gives.
                Assert.Equal(TestProject.EncodedRedPng(), ((Image)vmClient.SelectLocalResource("logo", null)).ImageSource);
                // The form resx value is returned exactly as written, and selecting it also adds
                // Photo to the memory list.
                Assert.Equal("Mufiydata:image/png;base64,AAAA", ((Image)vmClient.SelectLocalResource("Photo", project.FormResx)).ImageSource);
                Assert.Contains("Photo", vmClient.ListLocalResources().Items.Select(i => i.ResourceName));
                Assert.Null(vmClient.SelectLocalResource("Missing", project.FormResx));
            }
        }

        [Fact]
        public void CurrentInfo_RecoversTheSourceOfAProjectResource_ByItsClass()
        {
            using (var project = new TestProject())
            {
                project.WriteResx("Properties/Resources.resx", ("Logo", TestProject.EncodedRedPng()));

                // The image carries only a full class path and no data. The source is recovered
                // through that class, with SampleApp as the root namespace and
                // Properties.Resources naming the resx.
                var current = ImageEditorVMClient.Create(project.Session.Services)
                    .GetCurrentInfo(Image.FromProjectResource("SampleApp.Properties.Resources.Logo", null));

                Assert.True(current.HasImageSource);
                Assert.Equal(TestProject.EncodedRedPng(), current.ImageSource);
            }
        }

        [Fact]
        public void CurrentInfo_ForANonImageValue_TakesTheImageOnTheComponents_AndItsNameInTheFormResx()
        {
            using (var project = new TestProject())
            {
                project.WriteResx("Form1.resx", ("Photo", TestProject.EncodedRedPng()));
                project.Session.Create<PictureBox>("pictureBox1").Image = Image.FromResource(TestProject.EncodedRedPng());

                // A string is not an image, so the info falls back to the image set on the
                // PictureBox. Its name is the form resx entry that holds the same data.
                var current = ImageEditorVMClient.Create(project.Session.Services).GetCurrentInfo("not an image");

                Assert.Equal(TestProject.EncodedRedPng(), current.ImageSource);
                Assert.Equal("Photo", current.LocalResourceName);
            }
        }

        [Fact]
        public void Thumbnail_IsPaintedFromTheImageSource()
        {
            using (var project = new TestProject())
            {
                var context = new GridServices(project.Session.Services);
                // The thumbnail must come out red, drawn from the image source alone, with no
                // component set.
                Assert.True(TestProject.PaintsRed(new ImageEditor(), context, Image.FromResource(TestProject.EncodedRedPng())));
            }
        }
    }
}
