// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System.ComponentModel.Design.Serialization;

namespace Torlerel.Controls
{
    /// <summary>
    /// A grid of cells, ColumnCount by RowCount, each cell a TableLayoutCell child of the panel.
    /// </summary>
    [DesignerSerializer("Torlerel.Designer.Server.TableLayoutPanelCodeDomSerializer, Torlerel.Designer.Server", typeof(CodeDomSerializer))]
    public class TableLayoutPanel : BaseControl
    {
        private TableLayoutCell[,] _cells = new TableLayoutCell[0, 0];

        public int ColumnCount
        {
            get => _cells.GetLength(0);
            set => ResizeGrid(value, RowCount);
        }

        public int RowCount
        {
            get => _cells.GetLength(1);
            set => ResizeGrid(ColumnCount, value);
        }

        public string ColumnSplitterDistancesText { get; set; } = string.Empty;

        public string RowSplitterDistancesText { get; set; } = string.Empty;

        public string ColumnMinSizesText { get; set; } = string.Empty;

        public string RowMinSizesText { get; set; } = string.Empty;

        /// <summary>
        /// The cell at that column and row; null outside the grid.
        /// </summary>
        public TableLayoutCell GetPanel(int column, int row)
            => column >= 0 && row >= 0 && column < ColumnCount && row < RowCount ? _cells[column, row] : null;

        /// <summary>
        /// Keeps the cells that stay inside the grid, with their children.
        /// </summary>
        private void ResizeGrid(int columns, int rows)
        {
            var old = _cells;
            _cells = new TableLayoutCell[columns, rows];
            for (int column = 0; column < old.GetLength(0); column++)
            {
                for (int row = 0; row < old.GetLength(1); row++)
                {
                    if (column < columns && row < rows)
                        _cells[column, row] = old[column, row];
                    else
                        Controls.Remove(old[column, row]);
                }
            }
            for (int column = 0; column < columns; column++)
            {
                for (int row = 0; row < rows; row++)
                {
                    if (_cells[column, row] != null) continue;
                    _cells[column, row] = new TableLayoutCell();
                    Controls.Add(_cells[column, row]);
                }
            }
        }
    }
}
