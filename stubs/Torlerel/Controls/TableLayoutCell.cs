// Stand-in for the Torlerel control library: written from this project's call sites, with only
// the members they use.
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace Torlerel.Controls
{
    /// <summary>
    /// One cell of a TableLayoutPanel; Controls lists the children placed in it, and each of them
    /// is also a child control of the cell.
    /// </summary>
    public class TableLayoutCell : Control
    {
        public TableLayoutCell()
        {
            Controls = new CellControlCollection(this);
        }

        public new Collection<Control> Controls { get; }

        private sealed class CellControlCollection : Collection<Control>
        {
            private readonly Control _cell;

            public CellControlCollection(Control cell)
            {
                _cell = cell;
            }

            protected override void InsertItem(int index, Control item)
            {
                base.InsertItem(index, item);
                _cell.Controls.Add(item);
            }

            protected override void RemoveItem(int index)
            {
                _cell.Controls.Remove(this[index]);
                base.RemoveItem(index);
            }
        }
    }
}
