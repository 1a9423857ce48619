/*
 * Lists the components of a session's host container and shows the chosen one in a PropertyGrid;
 * the list's selection handler is the only link between the two controls.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace TorlerelDesigner.Example
{
    /// <summary>
    /// The property grid of the selected component, as in Visual Studio, with a list to pick the
    /// component.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm(DesignSession session, string projectFolder)
        {
            Text = "Torlerel designer example - " + projectFolder;
            Width = 560;
            Height = 860;

            var grid = new PropertyGrid { Dock = DockStyle.Fill };
            var components = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
            components.Items.AddRange(session.Host.Container.Components.Cast<IComponent>()
                .Select(component => (object)new ComponentChoice(component)).ToArray());
            components.SelectedIndexChanged += (sender, e) =>
                grid.SelectedObject = ((ComponentChoice)components.SelectedItem).Component;
            // The Fill grid is added before the Top list, so docking places the list first and the
            // grid fills only the space left below it.
            Controls.Add(grid);
            Controls.Add(components);
            // This is set after the handler is wired, so the grid opens on the container's last
            // component. With no components this sets -1 and the grid stays empty.
            components.SelectedIndex = components.Items.Count - 1;
        }

        private sealed class ComponentChoice
        {
            public ComponentChoice(IComponent component)
            {
                Component = component;
            }

            public IComponent Component { get; }

            /// <summary>
            /// The list shows this text through DisplayMember. It reads Site.Name, so every listed
            /// component must be sited.
            /// </summary>
            public string Name => Component.Site.Name + " (" + Component.GetType().FullName + ")";
        }
    }
}
