/*
 * Works out the paths the designer client needs for a session: the project base path read by
 * reflection from the resource service's non-public _basePath field, the root component class name
 * from the host's RootComponentClassName property, and from those the form resx path, a
 * Properties\Resources.resx location and the root namespace. Each helper catches its own failures
 * and returns null, so a null host, a missing service, field or property, or an absent file leaves
 * that part null instead of failing the request.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.SvgImage;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("GetProjectPaths")]
    internal class GetProjectPathsHandler : RequestHandler<GetProjectPathsRequest, GetProjectPathsResponse>
    {
        public override GetProjectPathsResponse HandleRequest(GetProjectPathsRequest request)
        {
            // No null check is made here; the helpers below use null-conditional access, so a null
            // host leads to null parts rather than an exception.
            IDesignerHost designerHost = GetDesignerHost(request.SessionId);

            return DeriveProjectPaths(designerHost);
        }

        /// <summary>
        /// Each part may come back null on its own, for example a formResx of null when the base
        /// path or class name is missing.
        /// </summary>
        private static GetProjectPathsResponse DeriveProjectPaths(IDesignerHost designerHost)
        {
            string basePath = GetProjectBasePath(designerHost);
            string className = GetRootComponentClassName(designerHost);
            string formResx = BuildFormResxPath(basePath, className);
            string resourcesResx = FindResourcesResx(basePath);
            string rootNamespace = DeriveRootNamespace(className);

            return new GetProjectPathsResponse(basePath, formResx, resourcesResx, rootNamespace);
        }

        private static string GetProjectBasePath(IDesignerHost designerHost)
        {
            try
            {
                IComponent rootComponent = designerHost?.RootComponent;

                if (rootComponent != null && rootComponent.Site != null)
                {
                    IResourceService resourceService =
                        rootComponent.Site.GetService(typeof(IResourceService)) as IResourceService;

                    if (resourceService != null)
                    {
                        FieldInfo basePathField = resourceService.GetType().GetField("_basePath", BindingFlags.Instance | BindingFlags.NonPublic);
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
                // With a null host the null-conditional chain stops before GetProperty, so the
                // property is null and the method returns null.
                PropertyInfo rootClassNameProp = designerHost?.GetType()
                    .GetProperty("RootComponentClassName", BindingFlags.Instance | BindingFlags.Public);

                return rootClassNameProp?.GetValue(designerHost) as string;
            }
            catch
            {
                return null;
            }
        }

        private static string BuildFormResxPath(string basePath, string className)
        {
            if (string.IsNullOrEmpty(basePath) || string.IsNullOrEmpty(className)) return null;

            // Only the last dotted segment names the file; for example the class "Demo.Settings"
            // gives basePath\Settings.resx.
            string[] parts = className.Split('.');
            return parts.Length > 0 ? Path.Combine(basePath, parts[parts.Length - 1] + ".resx") : null;
        }

        private static string FindResourcesResx(string basePath)
        {
            if (string.IsNullOrEmpty(basePath)) return null;

            // The Properties folder under the base path is checked first, then up to five parent
            // folders.
            string candidate = Path.Combine(basePath, "Properties", "Resources.resx");
            if (File.Exists(candidate)) return candidate;

            // 向上最多 5 层查找
            string currentPath = Path.GetDirectoryName(basePath);

            // The loop ends at the filesystem root, where GetDirectoryName returns null, or after
            // five levels, whichever comes first.
            for (int i = 0; currentPath != null && i < 5; i++)
            {
                // Tracing a base path of C:\src\App\Sub: the checks go to C:\src\App\Properties,
                // then C:\src\Properties, then C:\Properties, after which GetDirectoryName of C:\
                // returns null and the loop stops after three parents.
                candidate = Path.Combine(currentPath, "Properties", "Resources.resx");
                if (File.Exists(candidate)) return candidate;

                try
                {
                    // Any exception while taking the parent ends the climb, and the method falls
                    // through to null.
                    currentPath = Path.GetDirectoryName(currentPath);
                }
                catch
                {
                    break;
                }
            }

            return null;
        }

        private static string DeriveRootNamespace(string className)
        {
            // A null or empty class name gives a null namespace, like the other parts.
            if (string.IsNullOrEmpty(className)) return null;

            string[] parts = className.Split('.');
            // The root namespace is everything before the last dot. For example,
            // "MyApp.Forms.MainForm" gives "MyApp.Forms"; a name with no dot is returned
            // unchanged.
            return parts.Length > 1 ? string.Join(".", parts.Take(parts.Length - 1)) : className;
        }
    }
}
