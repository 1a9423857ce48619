using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// The drop-down of the enum editors: buttons on a three-column grid, the current value
    /// highlighted.
    /// </summary>
    internal static class DropDownChoices
    {
        internal static TableLayoutPanel CreateGrid()
            => new TableLayoutPanel { ColumnCount = 3, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };

        /// <summary>
        /// Shows the grid at its full size until the drop-down closes.
        /// </summary>
        internal static void DropDown(IWindowsFormsEditorService edSvc, TableLayoutPanel grid)
        {
            grid.Size = grid.PreferredSize;
            edSvc.DropDownControl(grid);
        }

        /// <summary>
        /// Shows one button per choice; a click closes the drop-down and gives that choice's value,
        /// closing it without a click gives null.
        /// </summary>
        internal static int? ChooseOne(IWindowsFormsEditorService edSvc, int current, IEnumerable<(string Text, int Value, int Column, int Row)> choices)
        {
            int? chosen = null;
            using (var grid = CreateGrid())
            {
                foreach (var choice in choices)
                {
                    var button = new Button { Text = choice.Text, AutoSize = true };
                    if (choice.Value == current)
                    {
                        button.BackColor = SystemColors.Highlight;
                        button.ForeColor = SystemColors.HighlightText;
                    }
                    int value = choice.Value;
                    button.Click += (sender, e) =>
                    {
                        chosen = value;
                        edSvc.CloseDropDown();
                    };
                    grid.Controls.Add(button, choice.Column, choice.Row);
                }
                DropDown(edSvc, grid);
            }
            return chosen;
        }
    }
}
