/*
 * Builds throwaway project folders and a fake property-grid context for the designer tests.
 * TestProject makes a uniquely named temp root and opens a DesignSession over the form folder. It
 * also resets the image converters' static local-resource caches, writes resx and plain files
 * relative to the root, and deletes everything on dispose. GridServices passes service lookups to
 * the designer's services and can hand a drop-down control to a test action. Its helpers find
 * child controls by text or by highlight.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torlerel.TypeConverters;
using TorlerelDesigner.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torlerel.Designer.Tests
{
    /// <summary>
    /// A temporary project folder with the example host's design session over SampleApp.Form1.
    /// </summary>
    internal sealed class TestProject : IDisposable
    {
        /// <summary>
        /// The converters keep imported local resources in static collections, so each project
        /// clears them, and test parallelization is disabled for the assembly so no two tests use
        /// those caches at once.
        /// </summary>
        public TestProject(string formFolder = "")
        {
            Root = Path.Combine(Path.GetTempPath(), "torlerel-tests-" + Guid.NewGuid().ToString("N"));
            // With the default empty formFolder, Folder equals Root; otherwise the form sits in a
            // subfolder while WriteResx and WriteFile still resolve paths against Root.
            Folder = Path.Combine(Root, formFolder);
            Directory.CreateDirectory(Folder);
            Session = new DesignSession(Folder);
            ImageTypeConverter._localResources.Clear();
            SvgImageTypeConverter._localResources.Clear();
        }

        public string Root { get; }

        /// <summary>
        /// The folder of the designed form.
        /// </summary>
        public string Folder { get; }

        public DesignSession Session { get; }

        public string FormResx => Path.Combine(Folder, "Form1.resx");

        public string WriteResx(string relativePath, params (string Name, object Value)[] entries)
        {
            var path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Disposing the writer is what writes the resx to disk, so the path is returned only
            // after the using block ends.
            using (var writer = new ResXResourceWriter(path))
            {
                foreach (var entry in entries)
                    writer.AddResource(entry.Name, entry.Value);
            }
            return path;
        }

        public string WriteFile(string relativePath, byte[] content)
        {
            var path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return path;
        }

        public void Dispose()
        {
            Session.Dispose();
            Directory.Delete(Root, true);
        }

        public static byte[] RedPng()
        {
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                // The graphics is disposed before saving so the red fill is on the bitmap when it
                // is encoded.
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.Red);
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        public static string EncodedRedPng() => "Mufiydata:image/png;base64," + Convert.ToBase64String(RedPng());

        /// <summary>
        /// Lines are joined with LF only, which the line-ending test relies on when it swaps them
        /// for CRLF.
        /// </summary>
        public const string RedSquareSvg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"4\" height=\"4\">\n<rect width=\"4\" height=\"4\" fill=\"red\"/>\n</svg>";

        /// <summary>
        /// Paints the value with the editor into a white cell, as the grid does, and tells whether
        /// any pixel is red.
        /// </summary>
        public static bool PaintsRed(System.Drawing.Design.UITypeEditor editor, ITypeDescriptorContext context, object value)
        {
            using (var cell = new Bitmap(20, 16))
            {
                using (var graphics = Graphics.FromImage(cell))
                {
                    graphics.Clear(Color.White);
                    editor.PaintValue(new System.Drawing.Design.PaintValueEventArgs(context, value, graphics, new Rectangle(0, 0, 20, 16)));
                }
                // All 20 by 16 = 320 pixels are scanned and compared by exact ARGB, so only an
                // opaque pure red pixel counts, and any single one is enough.
                return Enumerable.Range(0, 20).Any(x => Enumerable.Range(0, 16).Any(y => cell.GetPixel(x, y).ToArgb() == Color.Red.ToArgb()));
            }
        }
    }

    /// <summary>
    /// What an editor gets from the property grid: the designer's services through the edited
    /// component, and a drop-down service that hands the drop-down to a user's action.
    /// </summary>
    internal sealed class GridServices : ITypeDescriptorContext, IWindowsFormsEditorService
    {
        private readonly IServiceProvider _designer;
        private readonly Action<Control> _user;

        public GridServices(IServiceProvider designer, Action<Control> user = null)
        {
            _designer = designer;
            _user = user;
        }

        public object GetService(Type serviceType)
            => serviceType == typeof(IWindowsFormsEditorService) && _user != null ? this : _designer.GetService(serviceType);

        public IContainer Container => null;
        public object Instance => null;
        public PropertyDescriptor PropertyDescriptor => null;
        public bool OnComponentChanging() => true;
        public void OnComponentChanged() { }

        /// <summary>
        /// The action runs synchronously, so it works on the drop-down while the editor's call is
        /// still waiting for DropDownControl to return.
        /// </summary>
        public void DropDownControl(Control control) => _user(control);
        public void CloseDropDown() { }
        /// <summary>
        /// Editors that open a dialog throw here.
        /// </summary>
        public DialogResult ShowDialog(Form dialog) => throw new NotSupportedException();

        /// <summary>
        /// Single throws unless exactly one direct child has that text.
        /// </summary>
        public static Control Find(Control dropDown, string text) => dropDown.Controls.Cast<Control>().Single(c => c.Text == text);

        public static string[] Highlighted(Control dropDown)
            => dropDown.Controls.Cast<Control>().Where(c => c.BackColor == SystemColors.Highlight).Select(c => c.Text).ToArray();
    }
}
