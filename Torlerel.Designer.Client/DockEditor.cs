using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Torlerel.Designer.Client.Dock;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// Property-grid editor for a dock value: a drop-down with one button per dock style, laid out
    /// as the edges they dock to. The server builds the chosen Torlerel value.
    /// </summary>
    public class DockEditor : UITypeEditor
    {
        private static readonly (string Text, int Value, int Column, int Row)[] Choices =
        {
            ("Top", 1, 1, 0), ("Left", 3, 0, 1), ("Fill", 5, 1, 1), ("Right", 4, 2, 1), ("Bottom", 2, 1, 2), ("None", 0, 1, 3)
        };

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

                var vmClient = DockEditorVMClient.Create(provider);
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
