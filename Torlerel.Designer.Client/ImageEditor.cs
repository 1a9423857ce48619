/*
 * Supplies a property-grid editor for image values: it paints a small thumbnail of the current
 * value and opens a modal resource picker to replace it. Both paths ask an ImageEditorVMClient,
 * built from the context or service provider, for the current image info. Painting decodes the
 * returned image source as Base64 and draws it into the given bounds. Editing shows an
 * ImageResourceDialog, then turns the chosen resource into a new value through the client by local
 * or project scope. Any exception leaves the preview blank or the value unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Torlerel.Designer.Client.Image;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Client
{
    public class ImageEditor : UITypeEditor
    {
        /// <summary>
        /// Modal makes the grid show an ellipsis button that leads to EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            => UITypeEditorEditStyle.Modal;

        /// <summary>
        /// Returning true makes the grid call PaintValue to draw the preview box beside the value.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            => true;

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Stays null unless the client reports an image source; a null or empty source ends
            // painting with nothing drawn.
            string imageSource = null;
            try
            {
                // Both branches do the same lookup, passing null or the value itself to
                // GetCurrentInfo; the inner catches swallow client failures so imageSource stays
                // null.
                if (e.Value == null)
                {
                    if (e.Context != null)
                    {
                        try
                        {
                            var vmClient = ImageEditorVMClient.Create(e.Context);
                            var currentInfo = vmClient.GetCurrentInfo(null);
                            if (currentInfo != null && currentInfo.HasImageSource)
                            {
                                imageSource = currentInfo.ImageSource;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    if (e.Context != null)
                    {
                        try
                        {
                            var vmClient = ImageEditorVMClient.Create(e.Context);
                            var currentInfo = vmClient.GetCurrentInfo(e.Value);
                            if (currentInfo != null && currentInfo.HasImageSource)
                            {
                                imageSource = currentInfo.ImageSource;
                            }
                        }
                        catch
                        {
                        }
                    }
                }

                if (string.IsNullOrEmpty(imageSource))
                {
                    return;
                }

                // Check if it's an inline Base64 image
                string base64Data = imageSource;
                // For a source with this prefix, only the text after the first comma is decoded,
                // and without a comma the whole string is decoded; for example "Mufiydata:x,QUJD"
                // decodes "QUJD".
                if (imageSource.StartsWith("Mufiydata:", StringComparison.OrdinalIgnoreCase))
                {
                    int commaIndex = imageSource.IndexOf(',');
                    if (commaIndex >= 0)
                    {
                        base64Data = imageSource.Substring(commaIndex + 1);
                    }
                }

                // Invalid Base64, or bytes that are not an image, throw here or in the Bitmap
                // constructor and end in the outer catch.
                byte[] imageBytes = Convert.FromBase64String(base64Data);
                using (var ms = new System.IO.MemoryStream(imageBytes))
                using (var bmp = new System.Drawing.Bitmap(ms))
                {
                    var drawBounds = e.Bounds;
                    // Zero-sized bounds skip drawing; otherwise the bitmap is scaled to fill the
                    // bounds.
                    if (drawBounds.Width > 0 && drawBounds.Height > 0)
                    {
                        e.Graphics.DrawImage(bmp, drawBounds);
                    }
                }
            }
            catch
            {
            }
        }

        public override object EditValue(
            ITypeDescriptorContext context,
            IServiceProvider provider,
            object value)
        {
            return RunEdit(context, provider, value);
        }

        private object RunEdit(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                var edSvc = (IWindowsFormsEditorService)
                    provider.GetService(typeof(IWindowsFormsEditorService));
                // Without the editor service no dialog can be shown, so the value is returned
                // unchanged.
                if (edSvc == null) return value;

                var vmClient = ImageEditorVMClient.Create(provider);
                var currentInfo = vmClient.GetCurrentInfo(value);
                // FormResx from this result is the resx path used later when a local resource is
                // chosen.
                var pathsResult = vmClient.RefreshProjectPaths();

                using (var dlg = CreateDialog(context, currentInfo, vmClient))
                {
                    // Cancel keeps the value, a clear request returns null, OK with no selection
                    // keeps the value, and anything else goes to ExecuteSelection.
                    if (dlg.ShowDialog() != DialogResult.OK) return value;
                    if (dlg.ClearRequested)
                    {
                        return null;
                    }

                    if (dlg.SelectedItem == null) return value;

                    return ExecuteSelection(vmClient, dlg.SelectedItem, dlg.SelectedProjectResxPath, pathsResult?.FormResx);
                }
            }
            catch
            {
            }

            return value;
        }

        /// <summary>
        /// Null info gives the dialog null names and false, so it opens with nothing preselected.
        /// </summary>
        private static ImageResourceDialog CreateDialog(
            ITypeDescriptorContext context,
            GetCurrentImageInfoResponse info,
            ImageEditorVMClient vmClient)
            => new ImageResourceDialog(
                context,
                info?.ResourceName,
                info?.HasImageSource ?? false,
                info?.LocalResourceName,
                info?.ResourceClassName,
                info?.ImageSource,
                vmClient
            );

        /// <summary>
        /// Local scope selects from the form's resx path; other scopes use the dialog's project
        /// resx path, with null replaced by an empty string. A null result from either call returns
        /// null, the same value a clear request gives.
        /// </summary>
        private object ExecuteSelection(ImageEditorVMClient vmClient, Torlerel.Designer.Protocol.ResourceItem item, string resxPath, string formResxPath)
        {
            if (item.Scope == Torlerel.Designer.Protocol.ResourceScope.Local)
            {
                var val = vmClient.SelectLocalResource(item.ResourceName, formResxPath);
                if (val != null)
                {
                    return val;
                }
            }
            else
            {
                var val = vmClient.SelectProjectResource(item.ResourceName, resxPath ?? "");
                if (val != null)
                {
                    return val;
                }
            }
            return null;
        }
    }
}
