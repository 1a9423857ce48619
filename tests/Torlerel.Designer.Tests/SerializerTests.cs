/*
 * Tests the CodeDom serializers that the designer finds for Image, SvgImage and TableLayoutPanel.
 * Two classes with the relative name SampleResources.Images live in the test assembly, so
 * resolving a relative resource name must choose between them, and the image tests expect the
 * SampleApp one. Output is turned into C# with CSharpCodeProvider and compared as text, and the
 * last test deserializes hand-built statements.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Resources;
using Microsoft.CSharp;
using Torlerel.Controls;
using Xunit;

namespace SampleApp.SampleResources
{
    /// <summary>
    /// A project's resources class, loaded as the designer finds it.
    /// </summary>
    internal class Images
    {
        /// <summary>
        /// Only the class needs to exist for SampleResources.Images to resolve to it; the tests
        /// read no resource through it.
        /// </summary>
        internal static ResourceManager ResourceManager { get; } = new ResourceManager("SampleApp.SampleResources.Images", typeof(Images).Assembly);
    }
}

namespace Library.SampleResources
{
    /// <summary>
    /// A referenced library's resources class of the same relative name, found before the
    /// project's.
    /// </summary>
    internal class Images
    {
        /// <summary>
        /// This class has the same relative name as the SampleApp one, yet the image tests expect
        /// SampleApp.SampleResources.Images in the written code, never this class.
        /// </summary>
        internal static ResourceManager ResourceManager { get; } = new ResourceManager("Library.SampleResources.Images", typeof(Images).Assembly);
    }
}

namespace Torlerel.Designer.Tests
{
    public class SerializerTests
    {
        /// <summary>
        /// Runs the action with the serializer the designer finds for the type.
        /// </summary>
        private static void WithSerializer(TestProject project, Type type, Action<DesignerSerializationManager, CodeDomSerializer> action)
        {
            // The host is the manager's service provider, so finding and running serializers draw
            // on the session's services.
            var manager = new DesignerSerializationManager(project.Session.Host);
            // Serializers use the manager's per-session state, which is only available while a
            // session is open. The session ends after the action, so every check must run inside
            // it.
            using (manager.CreateSession())
            {
                // A serializer that is not a CodeDomSerializer fails this cast, and a null result
                // passes it and then fails at the first call.
                action(manager, (CodeDomSerializer)manager.GetSerializer(type, typeof(CodeDomSerializer)));
            }
        }

        private static string Code(object expression)
        {
            using (var writer = new StringWriter())
            {
                // Anything but a CodeExpression, such as a statement collection, fails this cast
                // with InvalidCastException.
                new CSharpCodeProvider().GenerateCodeFromExpression((CodeExpression)expression, writer, null);
                return writer.ToString();
            }
        }

        [Fact]
        public void Image_IsWrittenAsEmpty_OrAsTheProjectResourceOfTheLoadedResourcesClass()
        {
            using (var project = new TestProject())
            {
                WithSerializer(project, typeof(Drawing.Image), (manager, serializer) =>
                {
                    // null is written as the Empty field, not as a null literal.
                    Assert.Equal("Torlerel.Drawing.Image.Empty", Code(serializer.Serialize(manager, null)));
                    // The relative name SampleResources.Images.Logo gets the SampleApp prefix of
                    // the loaded class, and the second argument becomes a reference to that
                    // property. The "data" string is never written.
                    Assert.Equal(
                        "Torlerel.Drawing.Image.FromProjectResource(\"SampleApp.SampleResources.Images.Logo\", SampleApp.SampleResources.Images.Logo)",
                        Code(serializer.Serialize(manager, Drawing.Image.FromProjectResource("SampleResources.Images.Logo", "data"))));
                });
            }
        }

        [Fact]
        public void SvgImage_IsWrittenAsEmpty_OrAsTheProjectResourceByItsRelativeClass()
        {
            using (var project = new TestProject())
            {
                WithSerializer(project, typeof(Drawing.SvgImage), (manager, serializer) =>
                {
                    Assert.Equal("Torlerel.Drawing.SvgImage.Empty", Code(serializer.Serialize(manager, null)));
                    // No loaded class matches NotLoaded.Resources, so the name is written exactly
                    // as given.
                    Assert.Equal(
                        "Torlerel.Drawing.SvgImage.FromProjectResource(\"NotLoaded.Resources.Badge\", NotLoaded.Resources.Badge)",
                        Code(serializer.Serialize(manager, Drawing.SvgImage.FromProjectResource("NotLoaded.Resources.Badge", null))));
                    Assert.Equal(
                        "Torlerel.Drawing.SvgImage.FromProjectResource(\"SampleApp.SampleResources.Images.Badge\", SampleApp.SampleResources.Images.Badge)",
                        Code(serializer.Serialize(manager, Drawing.SvgImage.FromProjectResource("SampleResources.Images.Badge", null))));
                });
            }
        }

        [Fact]
        public void TableLayoutPanel_WritesEachChildsCell_AndTheSplittersOfATwoByTwoGrid()
        {
            using (var project = new TestProject())
            {
                var panel = project.Session.Create<TableLayoutPanel>("panel");
                panel.ColumnCount = 2;
                panel.RowCount = 2;
                panel.ColumnSplitterDistancesText = "120";
                panel.RowSplitterDistancesText = "80";
                // The child goes into the cell at column 1, row 0, and is written back as a
                // three-argument Controls.Add with those same numbers.
                panel.GetPanel(1, 0).Controls.Add(project.Session.Create<PictureBox>("child"));

                WithSerializer(project, typeof(TableLayoutPanel), (manager, serializer) =>
                {
                    var code = new StringWriter();
                    // For a component, Serialize returns a statement collection rather than the
                    // single expression the image serializers return.
                    foreach (CodeStatement statement in (CodeStatementCollection)serializer.Serialize(manager, panel))
                        new CSharpCodeProvider().GenerateCodeFromStatement(statement, code, null);

                    Assert.Contains(".Controls.Add(this.child, 1, 0);", code.ToString());
                    Assert.Contains(".ColumnSplitterDistancesText = \"120\";", code.ToString());
                    Assert.Contains(".RowSplitterDistancesText = \"80\";", code.ToString());
                });
            }
        }

        [Fact]
        public void TableLayoutPanel_PutsEachChildIntoTheCellOfItsLastAdd()
        {
            using (var project = new TestProject())
            {
                var moved = project.Session.Create<PictureBox>("moved");
                var outside = project.Session.Create<PictureBox>("outside");
                var computed = project.Session.Create<PictureBox>("computed");
                var oldPanel = project.Session.Create<TableLayoutPanel>("oldPanel");
                oldPanel.ColumnCount = 1;
                oldPanel.RowCount = 1;
                oldPanel.GetPanel(0, 0).Controls.Add(moved);
                CodeExpression Field(string name) => new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), name);
                CodeStatement Add(string child, CodeExpression column, int row) => new CodeExpressionStatement(new CodeMethodInvokeExpression(
                    new CodePropertyReferenceExpression(Field("panel"), "Controls"), "Add", Field(child), column, new CodePrimitiveExpression(row)));
                // moved starts in oldPanel and is added at (0,0) and then (1,1), so its last add
                // decides. outside names column 2 in a two-column grid, and computed's column is a
                // variable rather than a number, so neither gets a cell.
                var statements = new CodeStatementCollection
                {
                    new CodeAssignStatement(Field("panel"), new CodeObjectCreateExpression("Torlerel.Controls.TableLayoutPanel, Torlerel")),
                    new CodeAssignStatement(new CodePropertyReferenceExpression(Field("panel"), "ColumnCount"), new CodePrimitiveExpression(2)),
                    new CodeAssignStatement(new CodePropertyReferenceExpression(Field("panel"), "RowCount"), new CodePrimitiveExpression(2)),
                    Add("moved", new CodePrimitiveExpression(0), 0),
                    Add("moved", new CodePrimitiveExpression(1), 1),
                    Add("outside", new CodePrimitiveExpression(2), 0),
                    Add("computed", new CodeVariableReferenceExpression("column"), 0)
                };

                WithSerializer(project, typeof(TableLayoutPanel), (manager, serializer) =>
                {
                    // Deserialize runs the whole collection and returns the panel that the first
                    // statement creates.
                    var panel = (TableLayoutPanel)serializer.Deserialize(manager, statements);

                    Assert.Same(panel.GetPanel(1, 1), moved.Parent);
                    Assert.Equal(new[] { moved }, panel.GetPanel(1, 1).Controls);
                    // Moving the child empties oldPanel's cell, and the earlier (0,0) add leaves
                    // nothing behind.
                    Assert.Empty(oldPanel.GetPanel(0, 0).Controls);
                    Assert.Empty(panel.GetPanel(0, 0).Controls);
                    Assert.IsNotType<TableLayoutCell>(outside.Parent);
                    Assert.IsNotType<TableLayoutCell>(computed.Parent);
                });
            }
        }
    }
}
