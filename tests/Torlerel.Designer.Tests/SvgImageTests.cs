/*
 * Tests how the SVG editor's client finds, imports, lists and decodes SVG images over a temporary
 * project's design services. Each test writes resx or SVG files into a fresh TestProject and
 * builds a SvgEditorVMClient from the session's services. It then checks the SvgImage or info that
 * comes back. The SVG is stored in resx files in the encoding that SvgImageTypeConverter produces.
 */
using System.Linq;
using Torlerel.Designer.Client;
using Torlerel.Designer.Client.SvgImage;
using Torlerel.TypeConverters;
using Xunit;
using SvgImage = Torlerel.Drawing.SvgImage;

namespace Torlerel.Designer.Tests
{
    public class SvgImageTests
    {
        /// <summary>
        /// Encoded with the converter's own encoder, so the tests store exactly the form the client
        /// must decode back to RedSquareSvg.
        /// </summary>
        private static readonly string EncodedSvg = SvgImageTypeConverter.EncodeSvgToBase64(TestProject.RedSquareSvg);

        [Fact]
        public void ProjectResource_IsNamedByTheResxClass_AndDecoded()
        {
            using (var project = new TestProject())
            {
                // The resx lies under Properties below the project root, and the test expects that
                // folder and file name to become the resource class name.
                var resx = project.WriteResx("Properties/Resources.resx", ("Badge", EncodedSvg));
                var vmClient = SvgEditorVMClient.Create(project.Session.Services);

                var svg = (SvgImage)vmClient.SelectProjectResource("Badge", resx);

                Assert.Equal("Properties.Resources", svg.ResourceClassName);
                Assert.Equal("Badge", svg.ResourceName);
                Assert.Equal(TestProject.RedSquareSvg, svg.SvgSource);
                // A name the resx does not contain yields null rather than an image.
                Assert.Null(vmClient.SelectProjectResource("Missing", resx));
            }
        }

        [Fact]
        public void LocalImport_IsSelectedFromMemory_AsDecodedSvg()
        {
            using (var project = new TestProject())
            {
                var file = project.WriteFile("badge.svg", System.Text.Encoding.UTF8.GetBytes(TestProject.RedSquareSvg));
                var vmClient = SvgEditorVMClient.Create(project.Session.Services);

                vmClient.AddLocalResource("badge", file);

                // Form1.resx is never written in this test, so the selection can only come from
                // the resource added in memory above.
                Assert.Equal(TestProject.RedSquareSvg, ((SvgImage)vmClient.SelectLocalResource("badge", project.FormResx)).SvgSource);
            }
        }

        [Fact]
        public void LocalResources_FromTheFormResx_AreOnlySvgStrings()
        {
            using (var project = new TestProject())
            {
                // Logo is a string that is not an encoded SVG and Count is an integer, so only
                // Badge should pass the filter.
                project.WriteResx("Form1.resx", ("Badge", EncodedSvg), ("Logo", TestProject.EncodedRedPng()), ("Count", 3));

                var items = SvgEditorVMClient.Create(project.Session.Services).ListLocalWithResx(project.FormResx).Items;

                Assert.Equal(new[] { "Badge" }, items.Select(i => i.ResourceName));
            }
        }

        [Fact]
        public void CurrentInfo_DecodesTheSvgOfAProjectResource_FromItsResx()
        {
            using (var project = new TestProject())
            {
                project.WriteResx("Properties/Resources.resx", ("Badge", EncodedSvg));

                var current = SvgEditorVMClient.Create(project.Session.Services)
                    .GetCurrentInfo(SvgImage.FromProjectResource("SampleApp.Properties.Resources.Badge", null));

                Assert.True(current.HasSvgSource);
                Assert.Equal(TestProject.RedSquareSvg, current.SvgSource);
            }
        }

        [Fact]
        public void CurrentInfo_FindsTheLocalName_WhateverTheLineEndings()
        {
            using (var project = new TestProject())
            {
                project.WriteResx("Form1.resx", ("Logo", TestProject.EncodedRedPng()), ("Badge", EncodedSvg));
                // Re-encoding with CRLF gives a value that differs from the stored LF one, and
                // Logo comes first, so the match cannot simply be the first entry.
                var withCrLf = SvgImageTypeConverter.EncodeSvgToBase64(TestProject.RedSquareSvg.Replace("\n", "\r\n"));

                var current = SvgEditorVMClient.Create(project.Session.Services).GetCurrentInfo(SvgImage.FromResource(withCrLf));

                Assert.Equal("Badge", current.LocalResourceName);
            }
        }

        [Fact]
        public void Thumbnail_IsRenderedFromTheSvg()
        {
            using (var project = new TestProject())
            {
                var context = new GridServices(project.Session.Services);
                Assert.True(TestProject.PaintsRed(new SvgImageEditor(), context, SvgImage.FromResource(EncodedSvg)));
            }
        }
    }
}
