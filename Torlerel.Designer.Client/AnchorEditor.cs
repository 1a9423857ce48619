using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Torlerel.Designer.Client.Anchor;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// Property-grid editor for an anchor value: a drop-down with a toggle per edge. The edges
    /// chosen when it closes go to the server as bits (Top=1, Bottom=2, Left=4, Right=8), which
    /// builds the Torlerel value.
    /// </summary>
    public class AnchorEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            => UITypeEditorEditStyle.DropDown;

        /// <summary>
        /// Returns the original value when the edges are left as they were or anything fails.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                var edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc == null) return value;

                var vmClient = AnchorEditorVMClient.Create(provider);
                var state = vmClient.GetCurrentState(value);
                var edges = new[]
                {
                    (Toggle: CreateToggle("Top", state.Top), Bit: 1, Column: 1, Row: 0),
                    (Toggle: CreateToggle("Left", state.Left), Bit: 4, Column: 0, Row: 1),
                    (Toggle: CreateToggle("Right", state.Right), Bit: 8, Column: 2, Row: 1),
                    (Toggle: CreateToggle("Bottom", state.Bottom), Bit: 2, Column: 1, Row: 2)
                };
                int Bits() => edges.Where(edge => edge.Toggle.Checked).Sum(edge => edge.Bit);

                int before = Bits();
                int after;
                using (var grid = DropDownChoices.CreateGrid())
                {
                    foreach (var edge in edges)
                        grid.Controls.Add(edge.Toggle, edge.Column, edge.Row);
                    DropDownChoices.DropDown(edSvc, grid);
                    after = Bits();
                }
                if (after != before) return vmClient.SetValue(after);
            }
            catch
            {
            }

            return value;
        }

        private static CheckBox CreateToggle(string text, bool anchored)
            => new CheckBox { Text = text, Checked = anchored, Appearance = Appearance.Button, AutoSize = true };
    }
}
