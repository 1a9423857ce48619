/*
 * Provides the property-grid editor for SVG image resources. PaintValue and EditValue each create
 * an SvgEditorVMClient and ask it for the current image info. PaintValue renders the returned SVG
 * source into the grid's preview box with the Svg library. EditValue shows a modal
 * SvgResourceDialog and, on OK, passes the chosen item to a local or project resource selection
 * call whose result becomes the new property value. Exceptions on both paths are swallowed, so the
 * grid keeps the old value or its plain display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Svg;

using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.SvgImage;

using Torlerel.Designer.Client.SvgImage;

namespace Torlerel.Designer.Client
{
    /// <summary>
    /// VS 側でバックエンドを起動し、URI で接続して UI を実行するクライアント版エディター
    /// </summary>
    public class SvgImageEditor : UITypeEditor
    {
        /// <summary>
        /// Modal makes the grid offer the "..." button, which leads to EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            => UITypeEditorEditStyle.Modal;

        /// <summary>
        /// Returning true makes the grid call PaintValue for every value it displays.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
            => true;

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Stays null unless the client returns info with an SVG source, and a null or empty
            // result means nothing is painted.
            string svgContent = null;

            try
            {
                if (e.Value == null)
                {
                    // Resources.Designer.cs からの呼び出し
                    // Value は常に null、プロジェクト全体のスキャンが必要
                    if (e.Context != null)
                    {
                        // This inner catch only drops the preview when client creation or lookup
                        // fails; the outer catch covers rendering.
                        try
                        {
                            var vmClient = SvgEditorVMClient.Create(e.Context);
                            // The client is queried with null here because there is no value to
                            // identify the image by.
                            var info = vmClient.GetCurrentInfo(null);
                            if (info?.HasSvgSource == true)
                            {
                                svgContent = info.SvgSource;
                            }
                        }
                        catch
                        {
                            // エラーは無視
                        }
                    }
                }
                else
                {
                    // Properties.Resources からの呼び出し
                    if (e.Context != null)
                    {
                        try
                        {
                            var vmClient = SvgEditorVMClient.Create(e.Context);
                            // Here the actual property value is handed to the client so it can
                            // resolve the matching resource.
                            var info = vmClient.GetCurrentInfo(e.Value);
                            if (info?.HasSvgSource == true)
                            {
                                svgContent = info.SvgSource;
                            }
                        }
                        catch
                        {
                            // エラーは無視
                        }
                    }
                }

                if (string.IsNullOrEmpty(svgContent))
                {
                    return;
                }

                // SVG コンテンツから Bitmap を生成して PropertyGrid に描画
                var bounds = e.Bounds;
                // A zero or negative preview size leaves nothing to draw into, so painting is
                // skipped.
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    return;
                }

                var svgDoc = SvgDocument.FromSvg<SvgDocument>(svgContent);
                if (svgDoc == null)
                {
                    return;
                }

                // Draw rasterizes the SVG at exactly the preview size, for example 20×16, and the
                // using disposes the bitmap after it is drawn.
                using var bitmap = svgDoc.Draw(bounds.Width, bounds.Height);
                if (bitmap == null)
                {
                    return;
                }

                e.Graphics.DrawImage(bitmap, bounds);
            }
            catch
            {
                // 描画失敗は無視（既定の"..."表示にフォールバック）
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return RunEdit(context, provider, value);
        }

        // ---------------- オーケストレーション ----------------

        private object RunEdit(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // Without this service there is no host for the modal dialog, so the value is
                // returned unchanged.
                var editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (editorService == null) return value;

                // Unlike PaintValue, the client is built from the service provider rather than the
                // context.
                var vmClient = SvgEditorVMClient.Create(provider);

                var info = vmClient.GetCurrentInfo(value);
                // Paths are fetched before the dialog opens, and only FormResx is used later. If
                // paths is null, local selection receives a null form .resx path.
                var paths = vmClient.RefreshProjectPaths();

                var dlg = CreateDialog(context, info, vmClient);

                using (dlg)
                {
                    // Cancel keeps the old value, Clear returns null to clear the property, and OK
                    // with no selected item also keeps the old value.
                    if (dlg.ShowDialog() != DialogResult.OK) return value;

                    // Clearボタンが押された場合
                    if (dlg.ClearRequested)
                    {
                        return null;
                    }

                    if (dlg.SelectedItem == null) return value;
                    return ExecuteSelection(vmClient, dlg.SelectedItem, dlg.SelectedProjectResxPath, paths?.FormResx);
                }
            }
            catch
            {
                // 例外時は value をそのまま返す
            }

            // Reached only after an exception, so any failure leaves the property as it was.
            return value;
        }

        // ---------------- ファクトリ・施工系 ----------------

        private static SvgResourceDialog CreateDialog(ITypeDescriptorContext context, GetCurrentImageInfoResponse info, SvgEditorVMClient vmClient)
        {
            // A null info still opens the dialog, with null names and no SVG source.
            return new SvgResourceDialog(
                context,
                info?.ResourceName,
                info?.HasSvgSource ?? false,
                info?.LocalResourceName, // Properties.Resources から呼ばれた場合のローカルリソース名
                info?.ResourceClassName, // Properties.Resources から呼ばれた場合のクライアント側 Resources クラス名
                info?.SvgSource,
                vmClient);
        }

        // ---------------- ハンドラ（確定時の書き込み） ----------------

        private object ExecuteSelection(SvgEditorVMClient vmClient, ResourceItem item, string resxPath, string formResxPath)
        {
            // Local items resolve against the form's .resx. All other scopes use the project .resx
            // chosen in the dialog, or an empty string when none was chosen.
            if (item.Scope == ResourceScope.Local)
            {
                // ローカルリソース : フォームの .resx から選択する
                var localPropertyValue = vmClient.SelectLocalResource(item.ResourceName, formResxPath);
                if (localPropertyValue != null)
                {
                    return localPropertyValue;
                }
            }
            else
            {
                var projectResource = vmClient.SelectProjectResource(item.ResourceName, resxPath ?? "");
                if (projectResource != null)
                {
                    return projectResource;
                }
            }

            // A null result from either selection call ends here, and RunEdit passes that null on
            // as the new property value.
            return null;
        }
    }
}
