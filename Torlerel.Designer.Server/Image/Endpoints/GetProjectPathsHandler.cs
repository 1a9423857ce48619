/*
 * Answers the project-paths request from two values read off the session's designer host: the
 * project base path, taken from a private field of the resource service, and the root class name,
 * read by reflection from a public property. The form resx path and the namespace are both built
 * from the class name, while the Resources.resx search starts at the base path. A null host, base
 * path or class name does not throw here; it only makes the pieces that depend on it null.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    /// <summary>
    /// Reports the project base path, form resx path, Properties/Resources.resx path and the
    /// namespace of the root class; any piece may be null.
    /// </summary>
    [ExportRequestHandler("Image_GetProjectPaths")]
    internal class GetProjectPathsHandler
        : RequestHandler<GetProjectPathsRequest, GetProjectPathsResponse>
    {
        public override GetProjectPathsResponse HandleRequest(GetProjectPathsRequest request)
        {
            // The host is not null-checked here because each helper below reaches it through
            // null-conditional access and yields null for a null host.
            var designerHost = GetDesignerHost(request.SessionId);
            return DeriveProjectPaths(designerHost);
        }

        private static GetProjectPathsResponse DeriveProjectPaths(IDesignerHost designerHost)
        {
            var basePath = GetProjectBasePath(designerHost);
            var className = GetRootComponentClassName(designerHost);
            // This path is only built, never checked for existence, whereas the Resources.resx
            // path is returned only after File.Exists succeeded for it.
            var formResxPath = BuildFormResxPath(basePath, className);
            var resourcesResxPath = FindResourcesResx(basePath);
            var rootNamespace = DeriveRootNamespace(className);
            return new GetProjectPathsResponse(basePath, formResxPath, resourcesResxPath, rootNamespace);
        }

        /// <summary>
        /// Same lookup as in the image-info handler, but exceptions are swallowed silently.
        /// </summary>
        private static string GetProjectBasePath(IDesignerHost designerHost)
        {
            try
            {
                var root = designerHost?.RootComponent;
                if (root != null && root.Site != null)
                {
                    var resourceService = root.Site.GetService(typeof(IResourceService)) as IResourceService;
                    if (resourceService != null)
                    {
                        var basePathField = resourceService.GetType()
                            .GetField("_basePath", BindingFlags.NonPublic | BindingFlags.Instance);
                        return basePathField?.GetValue(resourceService) as string;
                    }
                }
            }
            catch { }
            return null;
        }

        private static string GetRootComponentClassName(IDesignerHost designerHost)
        {
            try
            {
                var prop = designerHost?.GetType().GetProperty(
                    "RootComponentClassName", BindingFlags.Public | BindingFlags.Instance);
                return prop?.GetValue(designerHost) as string;
            }
            catch { }
            return null;
        }

        private static string BuildFormResxPath(string basePath, string className)
        {
            if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(className))
                return null;

            // Example: basePath "C:\P\Forms" and className "App.Forms.Form2" give
            // "C:\P\Forms\Form2.resx"; a class name without dots is used whole.
            var parts = className.Split('.');
            return Path.Combine(basePath, parts[parts.Length - 1] + ".resx");
        }

        private static string FindResourcesResx(string basePath)
        {
            if (string.IsNullOrEmpty(basePath))
                return null;

            // 标准路径: basePath/Properties/Resources.resx
            var candidate = Path.Combine(basePath, "Properties", "Resources.resx");
            if (File.Exists(candidate))
                return candidate;

            // 向上查找 (最多 5 层)
            var parent = Path.GetDirectoryName(basePath);
            // Checks up to five ancestor directories after basePath itself; Path.GetDirectoryName
            // returns null at the root, which ends the loop early.
            for (var i = 0; parent != null && i < 5; i++)
            {
                // Example: basePath "C:\a\b\c\d" checks "C:\a\b\c\d", then "C:\a\b\c", "C:\a\b",
                // "C:\a" and "C:\"; GetDirectoryName("C:\") is null, so the walk ends there.
                candidate = Path.Combine(parent, "Properties", "Resources.resx");
                if (File.Exists(candidate))
                    return candidate;

                // If GetDirectoryName throws, the walk stops and the method returns null rather
                // than failing the request.
                try { parent = Path.GetDirectoryName(parent); }
                catch { break; }
            }

            return null;
        }

        private static string DeriveRootNamespace(string className)
        {
            if (string.IsNullOrEmpty(className))
                return null;

            // Drops the last segment: "Torlerel.Client.Forms.Form2" gives "Torlerel.Client.Forms";
            // a name without dots is returned unchanged.
            var parts = className.Split('.');
            if (parts.Length > 1)
                return string.Join(".", System.Linq.Enumerable.Take(parts, parts.Length - 1));

            return className;
        }
    }
}
