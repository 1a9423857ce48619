using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms.Design;
using Torlerel.Designer.Client.ContentAlignment;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// Property-grid editor for a content alignment: a drop-down with the nine alignments in a 3 by
    /// 3 grid. The server builds the chosen Torlerel value.
    /// </summary>
    public class ContentAlignmentEditor : UITypeEditor
    {
        private static readonly string[] Rows = { "Top", "Middle", "Bottom" };
        private static readonly string[] Columns = { "Left", "Center", "Right" };

        /// <summary>
        /// Row r, column c is 1 &lt;&lt; (4r + c): TopLeft = 1, MiddleCenter = 32, BottomRight = 1024.
        /// </summary>
        private static readonly (string Text, int Value, int Column, int Row)[] Choices =
            (from row in Enumerable.Range(0, 3)
             from column in Enumerable.Range(0, 3)
             select (Rows[row] + Columns[column], 1 << (4 * row + column), column, row)).ToArray();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            => UITypeEditorEditStyle.DropDown;

        /// <summary>
        /// Returns the original value when the drop-down closes without a choice or anything fails.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                var edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (edSvc == null) return value;

                var vmClient = ContentAlignmentEditorVMClient.Create(provider);
                var chosen = DropDownChoices.ChooseOne(edSvc, vmClient.GetCurrentState(value).Value, Choices);
                if (chosen.HasValue) return vmClient.SetValue(chosen.Value);
            }
            catch
            {
            }

            return value;
        }
    }
}
