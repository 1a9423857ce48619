/*
 * Lists the .resx files under the project folder that can serve as image resource sources. The
 * folder comes from a private _basePath field on the resource service; if it is missing or does
 * not exist, the list is empty. Each file found recursively is dropped if it lies under a tool
 * folder, equals the excluded path, or has a same-named .cs file next to it. Every remaining file
 * is reported with its relative path and a derived class name.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_ListProjectResxFiles")]
    internal class ListProjectResxFilesHandler
        : RequestHandler<ListProjectResxFilesRequest, ListProjectResxFilesResponse>
    {
        /// <summary>
        /// No try block is needed around this: DeriveProjectResxFiles handles a null host by
        /// returning an empty list.
        /// </summary>
        public override ListProjectResxFilesResponse HandleRequest(ListProjectResxFilesRequest request)
        {
            var designerHost = GetDesignerHost(request.SessionId);
            return DeriveProjectResxFiles(designerHost, request.FormResxPathToExclude);
        }

        private static ListProjectResxFilesResponse DeriveProjectResxFiles(
            IDesignerHost designerHost, string excludePath)
        {
            var response = new ListProjectResxFilesResponse();
            string projectBasePath = null;

            var root = designerHost?.RootComponent;
            if (root?.Site != null)
            {
                var resourceService = root.Site.GetService(typeof(IResourceService)) as IResourceService;
                if (resourceService != null)
                {
                    try
                    {
                        // A reflection failure is swallowed here and simply leads to the
                        // empty-list return below.
                        var basePathField = resourceService.GetType()
                            .GetField("_basePath", BindingFlags.NonPublic | BindingFlags.Instance);
                        projectBasePath = basePathField?.GetValue(resourceService) as string;
                    }
                    catch { }
                }
            }

            if (string.IsNullOrEmpty(projectBasePath) || !Directory.Exists(projectBasePath))
                return response;

            try
            {
                // The search includes subfolders. An exception during the search or in the loop
                // stops the listing, but files already added stay in the response.
                var resxFiles = Directory.GetFiles(projectBasePath, "*.resx", SearchOption.AllDirectories);
                foreach (var file in resxFiles)
                {
                    // 过滤掉项目内 bin/obj/.vs 等系统目录下的文件，只看项目文件夹以下的部分
                    if (IsInSystemDirectory(file.Substring(projectBasePath.Length)))
                    {
                        continue;
                    }

                    // 过滤掉调用方指定排除的 .resx
                    if (!string.IsNullOrEmpty(excludePath) &&
                        string.Equals(file, excludePath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // A sibling .cs file with the same base name marks a form-level .resx. For
                    // example, "Main.resx" next to "Main.cs" is skipped, while "Resources.resx"
                    // next to only "Resources.Designer.cs" is kept.
                    var csFile = Path.Combine(
                        Path.GetDirectoryName(file),
                        Path.GetFileNameWithoutExtension(file) + ".cs");
                    if (File.Exists(csFile))
                    {
                        Torlerel.TypeConverters.SvgImageTypeConverter.Log($"Skipping form-level resx: {file} (matched .cs: {csFile})");
                        continue;
                    }

                    // Strips the base-path prefix and any leading separators: base "C:\p" and file
                    // "C:\p\Res\Icons.resx" give "Res\Icons.resx", which is used as both
                    // DisplayName and RelativePath.
                    var relative = file.Substring(projectBasePath.Length)
                        .TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                    string derivedClassName;
                    try
                    {
                        derivedClassName = TypeConverters.ImageTypeConverter.DeriveResourceClassName(file);
                    }
                    catch
                    {
                        // If the class name cannot be derived, the bare file name is used, so
                        // every listed file still gets a ResourceClassName.
                        derivedClassName = Path.GetFileNameWithoutExtension(file);
                    }
                    response.Files.Add(new ResxFileInfo
                    {
                        Path = file,
                        DisplayName = relative,
                        FileName = Path.GetFileName(file),
                        FileNameWithoutExtension = Path.GetFileNameWithoutExtension(file),
                        RelativePath = relative,
                        Directory = Path.GetDirectoryName(file) ?? "",
                        ResourceClassName = derivedClassName
                    });
                }
            }
            catch (Exception ex)
            {
                TypeConverters.ImageTypeConverter.Log("ListProjectResxFiles error: " + ex.Message);
            }

            return response;
        }

        /// <summary>
        /// 判断文件路径是否在系统目录（bin/obj/.vs 等）下
        /// </summary>
        private static bool IsInSystemDirectory(string filePath)
        {
            // Normalising to backslashes lets one keyword list match paths written with either
            // slash; a leading separator lets a folder directly under the project folder match too.
            var normalized = "\\" + filePath.Replace('/', '\\');
            // Each keyword needs a separator on both sides: "\BIN\x.resx" matches (case is
            // ignored), but "\Binaries\x.resx" does not.
            var systemKeywords = new[] { "\\bin\\", "\\obj\\", "\\.vs\\", "\\.git\\", "\\node_modules\\", "\\packages\\" };
            foreach (var keyword in systemKeywords)
            {
                if (normalized.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
