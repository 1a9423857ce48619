/*
 * Tests the Dock, ContentAlignment and Anchor property editors and their VM clients inside a
 * TestProject session. The editor tests give GridServices a callback that acts on the drop-down
 * like a user, recording which choice is marked and then clicking or checking another. The state
 * tests check the order value, then components, then default, and the SetValue tests check which
 * bits of a raw number survive.
 */
using System;
using Torlerel.Controls;
using Torlerel.Designer.Client;
using Torlerel.Designer.Client.Anchor;
using Torlerel.Designer.Client.ContentAlignment;
using Torlerel.Designer.Client.Dock;
using Xunit;

namespace Torlerel.Designer.Tests
{
    public class EnumEditorTests
    {
        [Fact]
        public void DockEditor_MarksTheCurrentStyle_AndReturnsTheChosenOne()
        {
            using (var project = new TestProject())
            {
                var pictureBox = project.Session.Create<PictureBox>("pictureBox1");
                string[] highlighted = null;
                var grid = new GridServices(pictureBox.Site, dropDown =>
                {
                    // This is captured before the click, so it records the marking made from the
                    // current value; a new PictureBox docks None, hence the expected None.
                    highlighted = GridServices.Highlighted(dropDown);
                    ((System.Windows.Forms.Button)GridServices.Find(dropDown, "Fill")).PerformClick();
                });

                Assert.Equal(DockStyle.Fill, new DockEditor().EditValue(grid, grid, pictureBox.Dock));
                Assert.Equal(new[] { "None" }, highlighted);
            }
        }

        [Fact]
        public void DockState_TakesTheValue_ThenADockStyleOnTheComponents_ThenNone()
        {
            using (var project = new TestProject())
            {
                var vmClient = DockEditorVMClient.Create(project.Session.Services);
                // With no value and no components yet, the state falls back to 0, which the test's
                // name calls None.
                Assert.Equal(0, vmClient.GetCurrentState(null).Value);

                project.Session.Create<PictureBox>("pictureBox1").Dock = DockStyle.Top;
                // With null, the state takes the new PictureBox's Top dock, 1. The next line
                // passes Right, which wins over the component and gives 4.
                Assert.Equal(1, vmClient.GetCurrentState(null).Value);
                Assert.Equal(4, vmClient.GetCurrentState(DockStyle.Right).Value);
            }
        }

        [Fact]
        public void SetDockValue_KeepsTheLowThreeBits()
        {
            using (var project = new TestProject())
            {
                // 13 is binary 1101. Keeping its low three bits leaves 101, which is 5, and the
                // test expects that to be DockStyle.Fill.
                Assert.Equal(DockStyle.Fill, DockEditorVMClient.Create(project.Session.Services).SetValue(13));
            }
        }

        [Fact]
        public void ContentAlignmentEditor_MarksTheCurrentAlignment_AndReturnsTheChosenOne()
        {
            using (var project = new TestProject())
            {
                var pictureBox = project.Session.Create<PictureBox>("pictureBox1");
                string[] highlighted = null;
                var grid = new GridServices(pictureBox.Site, dropDown =>
                {
                    highlighted = GridServices.Highlighted(dropDown);
                    ((System.Windows.Forms.Button)GridServices.Find(dropDown, "BottomRight")).PerformClick();
                });

                Assert.Equal(ContentAlignment.BottomRight, new ContentAlignmentEditor().EditValue(grid, grid, pictureBox.ImageAlign));
                Assert.Equal(new[] { "MiddleCenter" }, highlighted);
            }
        }

        [Fact]
        public void ContentAlignmentState_FallsBackToTheComponents_ThenToMiddleLeft()
        {
            using (var project = new TestProject())
            {
                var vmClient = ContentAlignmentEditorVMClient.Create(project.Session.Services);
                // 16 is the fallback when there is no value and no component, MiddleLeft by the
                // test's name. Once a PictureBox with TopRight exists, null yields that
                // component's 4.
                Assert.Equal(16, vmClient.GetCurrentState(null).Value);

                project.Session.Create<PictureBox>("pictureBox1").ImageAlign = ContentAlignment.TopRight;
                Assert.Equal(4, vmClient.GetCurrentState(null).Value);
            }
        }

        [Fact]
        public void SetContentAlignmentValue_IsNotMasked()
        {
            using (var project = new TestProject())
            {
                // 3072 comes back as the same number cast to ContentAlignment, with no bits
                // cleared, unlike the Dock and Anchor setters.
                var result = ContentAlignmentEditorVMClient.Create(project.Session.Services).SetValue(3072);
                Assert.Equal((ContentAlignment)3072, result);
            }
        }

        [Fact]
        public void AnchorEditor_ReturnsTheToggledEdges_OrTheValueWhenUnchanged()
        {
            using (var project = new TestProject())
            {
                var pictureBox = project.Session.Create<PictureBox>("pictureBox1");
                var toggleRight = new GridServices(pictureBox.Site, dropDown =>
                    ((System.Windows.Forms.CheckBox)GridServices.Find(dropDown, "Right")).Checked = true);
                var leaveAlone = new GridServices(pictureBox.Site, dropDown => { });
                var editor = new AnchorEditor();

                // The callback checks Right on top of the PictureBox's current anchor, so the
                // result is Right added to Top | Left.
                Assert.Equal(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, editor.EditValue(toggleRight, toggleRight, pictureBox.Anchor));
                // With nothing toggled, the editor returns the very value it got, even a string
                // that is not an AnchorStyles.
                Assert.Equal("unchanged", editor.EditValue(leaveAlone, leaveAlone, "unchanged"));
            }
        }

        [Fact]
        public void AnchorState_ReadsEachEdge_AndFallsBackToTopLeft()
        {
            using (var project = new TestProject())
            {
                var vmClient = AnchorEditorVMClient.Create(project.Session.Services);
                // 13 is binary 1101, so only the bit of value 2 is clear, and the test expects
                // Bottom alone to be false.
                var given = vmClient.GetCurrentState(13);
                Assert.Equal(new[] { true, false, true, true }, new[] { given.Top, given.Bottom, given.Left, given.Right });

                var fallback = vmClient.GetCurrentState(null);
                Assert.Equal(new[] { true, false, true, false }, new[] { fallback.Top, fallback.Bottom, fallback.Left, fallback.Right });
            }
        }

        [Fact]
        public void SetAnchorValue_KeepsTheFourEdgeBits()
        {
            using (var project = new TestProject())
            {
                // 21 is binary 10101. Its low four bits are 0101, which is 5 and is expected as
                // Top | Left, so the bit of value 16 is dropped.
                Assert.Equal(AnchorStyles.Top | AnchorStyles.Left, AnchorEditorVMClient.Create(project.Session.Services).SetValue(21));
            }
        }
    }
}
