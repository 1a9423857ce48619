/*
 * Lists the project's standalone resx files for picking a project resource. The project folder is
 * read from the private _basePath field of the root component's IResourceService, and every resx
 * beneath it is filtered. Files under build, tooling or package folders, the current form's resx,
 * and any resx with a same-named .cs beside it are dropped. Each remaining file is reported with
 * its full and relative paths and a class name from SvgImageTypeConverter, or the bare file name
 * if that derivation throws.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Resources;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("ListProjectResxFiles")]
    internal class ListProjectResxFilesHandler : RequestHandler<ListProjectResxFilesRequest, ListProjectResxFilesResponse>
    {
        public override ListProjectResxFilesResponse HandleRequest(ListProjectResxFilesRequest request)
        {
            IDesignerHost designerHost = GetDesignerHost(request.SessionId);

            return DeriveProjectResxFiles(designerHost, request.FormResxPathToExclude);
        }

        private static ListProjectResxFilesResponse DeriveProjectResxFiles(IDesignerHost designerHost, string excludePath)
        {
            ListProjectResxFilesResponse response = new ListProjectResxFilesResponse();

            // 通过反射获取 _basePath
            string basePath = null;

            // A null host, an unsited root or a missing service leaves basePath null and yields an
            // empty list.
            IComponent rootComponent = designerHost?.RootComponent;

            if (rootComponent != null && rootComponent.Site != null)
            {
                IResourceService resourceService = rootComponent.Site.GetService(typeof(IResourceService)) as IResourceService;

                if (resourceService != null)
                {
                    try
                    {
                        var basePathField = resourceService.GetType().GetField("_basePath", BindingFlags.Instance | BindingFlags.NonPublic);
                        basePath = basePathField?.GetValue(resourceService) as string;
                    }
                    catch { }
                }
            }

            if (string.IsNullOrEmpty(basePath) || !Directory.Exists(basePath)) return response;

            try
            {
                string[] resxFiles = Directory.GetFiles(basePath, "*.resx", SearchOption.AllDirectories);

                // GetFiles returns paths that begin with basePath, so cutting basePath.Length
                // characters leaves only the part below the project folder; a bin folder above the
                // project excludes nothing.
                foreach (string path in resxFiles)
                {
                    // 跳过项目内的系统目录（bin/obj 等），只看项目文件夹以下的部分
                    if (IsInSystemDirectory(path.Substring(basePath.Length)))
                    {
                        continue;
                    }

                    // 排除当前 Form 自身的 resx（按路径排除）
                    if (!string.IsNullOrEmpty(excludePath) && string.Equals(path, excludePath, StringComparison.OrdinalIgnoreCase))
                    {
                        // Reached only on an exact, case-insensitive match with the full path, so
                        // excludePath must be rooted like the paths GetFiles returns.
                        continue;
                    }

                    // 跳过同级存在同名 .cs 的 resx（Form/UserControl 级别的 resx）
                    string csPath = Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + ".cs");

                    // A resx beside a same-named .cs, such as MainForm.resx next to MainForm.cs,
                    // is treated as form-level and left out.
                    if (File.Exists(csPath))
                    {
                        SvgImageTypeConverter.Log($"Skipping form-level resx: {path} (matched .cs: {csPath})");
                        continue;
                    }

                    // For example, base folder Project and Project\Resources\Icons.resx give
                    // Resources\Icons.resx. The trim drops the separator left when basePath has no
                    // trailing one.
                    string relPath = path.Substring(basePath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

                    // 推导资源类名，失败时回退为文件名
                    string resourceClassName;

                    try
                    {
                        // Any exception falls back to the file name, so the file still appears in
                        // the list.
                        resourceClassName = SvgImageTypeConverter.DeriveResourceClassName(path);
                    }
                    catch
                    {
                        resourceClassName = Path.GetFileNameWithoutExtension(path);
                    }

                    response.Files.Add(new ResxFileInfo
                    {
                        Path = path,
                        DisplayName = relPath,
                        FileName = Path.GetFileName(path),
                        FileNameWithoutExtension = Path.GetFileNameWithoutExtension(path),
                        RelativePath = relPath,
                        Directory = Path.GetDirectoryName(path) ?? "",
                        ResourceClassName = resourceClassName
                    });
                }
            }
            catch (Exception ex)
            {
                // An error, such as an inaccessible folder during GetFiles, ends the scan; files
                // already added are still returned.
                SvgImageTypeConverter.Log("ListProjectResxFiles error: " + ex.Message);
            }

            return response;
        }

        /// <summary>
        /// For example, "obj\Debug\A.resx" becomes "\obj\Debug\A.resx" and matches "\obj\", while
        /// "Assets\binary.resx" does not match "\bin\" because both separators are required.
        /// Matching ignores case.
        /// </summary>
        private static bool IsInSystemDirectory(string filePath)
        {
            // A leading separator lets a folder directly under the project folder match too.
            string normalized = "\\" + filePath.Replace('/', '\\');

            string[] skipDirs = { "\\bin\\", "\\obj\\", "\\.vs\\", "\\.git\\", "\\node_modules\\", "\\packages\\" };

            foreach (string dir in skipDirs)
            {
                if (normalized.IndexOf(dir, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            }

            return false;
        }
    }
}
