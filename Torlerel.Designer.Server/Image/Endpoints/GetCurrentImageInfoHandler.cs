/*
 * Answers a designer request for the image being edited and where it is stored. HandleRequest gets
 * the session's designer host and passes it, with the request value, to DeriveCurrentInfo. That
 * method picks the image, copies its ResourceName, ImageSource and ResourceClassName by
 * reflection, then tries two fallbacks: filling ImageSource from a matching project .resx entry,
 * and filling LocalResourceName from the form's own .resx. The project folder comes from a private
 * _basePath field on the resource service and is read again by reflection each time it is needed.
 * Failures are logged when logging is on, and the response is returned empty or partly filled.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_GetCurrentImageInfo")]
    internal class GetCurrentImageInfoHandler
        : RequestHandler<GetCurrentImageInfoRequest, GetCurrentImageInfoResponse>
    {
        /// <summary>
        /// A null host and any exception both give a fresh response with no fields set, so the
        /// client gets an empty answer rather than a thrown error.
        /// </summary>
        public override GetCurrentImageInfoResponse HandleRequest(GetCurrentImageInfoRequest request)
        {
            try
            {
                var designerHost = GetDesignerHost(request.SessionId);
                if (designerHost == null)
                {
                    Log("GetDesignerHost 返回 null，无法定位设计器宿主");
                    return new GetCurrentImageInfoResponse();
                }
                return DeriveCurrentInfo(designerHost, request.Value);
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                return new GetCurrentImageInfoResponse();
            }
        }

        /// <summary>
        /// Writes nothing unless DesignerLogSwitch.Enabled is set; each call appends one line
        /// tagged SERVER-HANDLER, and write failures are swallowed so logging cannot break a
        /// request.
        /// </summary>
        private static void Log(string message)
        {
            if (!DesignerLogSwitch.Enabled) return;
            try
            {
                const string LogPath = @"D:\ImageEditor_Server_V2.txt";
                // Local time with milliseconds, so entries written close together can still be
                // told apart.
                var ts = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                var line = $"[{ts}] [SERVER-HANDLER] {message}\r\n";
                System.IO.File.AppendAllText(LogPath, line);
            }
            catch { }
        }

        /// <summary>
        /// The steps run in a fixed order: the image fields must be read before
        /// TryRecoverImageSource, which needs ResourceName and ResourceClassName.
        /// TryRecoverLocalResourceName runs last because it needs an ImageSource, which the step
        /// before it may have just filled in.
        /// </summary>
        private static GetCurrentImageInfoResponse DeriveCurrentInfo(
            IDesignerHost designerHost, object value)
        {
            var response = new GetCurrentImageInfoResponse();
            var root = designerHost?.RootComponent;
            if (root?.Site == null)
            {
                Log("RootComponent 或 Site 为空，返回空响应");
                return response;
            }

            // Worked out early but used only by TryRecoverLocalResourceName; it is null when
            // either the base path or the root class name is unavailable, and the file's existence
            // is not checked here.
            var formResx = TryDeriveFormResx(designerHost);

            // A null value ends the request here, so FindImage runs only for a non-null value of
            // some other type.
            if (value == null)
            {
                Log("传入 value 为 null，返回空响应（不遍历其他组件）");
                return response;
            }

            object image = value;
            // The type is matched by its full-name string. Any other value, such as a string,
            // starts a search of all components, and the first image found anywhere is used.
            if (value.GetType().FullName != "Torlerel.Drawing.Image")
            {
                image = FindImage(designerHost);
            }

            if (image == null)
            {
                Log("未找到任何 Image 属性值，返回空响应");
                return response;
            }

            // Fills the three image fields and HasImageSource on the response; properties the
            // runtime type lacks leave their fields null.
            ReadImageProperties(image, response);

            // 回退：如果 image 是项目资源引用（无 ImageSource），
            // 在 resx 文件中查找包含此 ResourceName 的图片条目。
            TryRecoverImageSource(response, designerHost);

            // 如果 ResourceName 为空（如 Image.FromResource 创建的），
            // 通过 ImageSource 反查 Form 级 resx 中的 ResourceName。
            TryRecoverLocalResourceName(response, formResx);

            return response;
        }

        /// <summary>
        /// Each property is looked up by name on the image's runtime type. HasImageSource is true
        /// only for a non-empty string, so ResourceName "Logo" with a null ImageSource gives
        /// HasImageSource false. If a getter throws, fields set before it keep their values.
        /// </summary>
        private static void ReadImageProperties(object image, GetCurrentImageInfoResponse response)
        {
            try
            {
                var resourceNameProp = image.GetType().GetProperty("ResourceName");
                var imageSourceProp = image.GetType().GetProperty("ImageSource");
                var classProp = image.GetType().GetProperty("ResourceClassName");

                response.ResourceName = resourceNameProp?.GetValue(image) as string;
                var imageSource = imageSourceProp?.GetValue(image) as string;
                response.ResourceClassName = classProp?.GetValue(image) as string;

                response.ImageSource = imageSource;
                response.HasImageSource = !string.IsNullOrEmpty(imageSource);
            }
            catch (Exception ex)
            {
                Log($"ReadImageProperties 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 当 image 是项目资源引用（FromProjectResource 模式）时，
        /// 在设计器基础路径中查找匹配的 .resx 文件目录下的资源。
        /// </summary>
        private static void TryRecoverImageSource(
            GetCurrentImageInfoResponse response, IDesignerHost designerHost)
        {
            // 仅在项目资源场景执行（有 ResourceName 且有 ResourceClassName，但没有 ImageSource）
            if (string.IsNullOrEmpty(response.ResourceName) ||
                string.IsNullOrEmpty(response.ResourceClassName) ||
                !string.IsNullOrEmpty(response.ImageSource))
            {
                return;
            }

            // Without a base path no .resx search is possible, so ImageSource stays empty.
            var basePath = GetProjectBasePath(designerHost);
            if (string.IsNullOrEmpty(basePath))
            {
                return;
            }

            try
            {
                // 在 basePath 中搜索类名匹配的 .resx 文件
                foreach (var resxPath in System.IO.Directory.GetFiles(basePath, "*.resx", System.IO.SearchOption.AllDirectories))
                {
                    // A file matches on exact class-name equality or a dotted suffix. For example,
                    // "App.Properties.Resources" matches a derived "Resources" through
                    // ".Resources", but not "MyResources".
                    var className = Torlerel.TypeConverters.ImageTypeConverter.DeriveResourceClassName(resxPath);
                    if (className != response.ResourceClassName && !response.ResourceClassName.EndsWith("." + className, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    // With UseResXDataNodes off, enumeration yields the deserialized values, so
                    // string entries arrive as string and can be tested directly.
                    var reader = new System.Resources.ResXResourceReader(resxPath);
                    reader.UseResXDataNodes = false;
                    using (reader)
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            // Keys are compared ignoring case. The first entry with that key whose
                            // string value passes IsImageContent ends the whole search across all
                            // files. A matching key with a non-string or non-image value is
                            // skipped and the search goes on.
                            if (string.Equals(entry.Key?.ToString(), response.ResourceName,
                                System.StringComparison.OrdinalIgnoreCase))
                            {
                                var value = entry.Value as string;
                                if (value != null && Torlerel.TypeConverters.ImageTypeConverter.IsImageContent(value))
                                {
                                    response.ImageSource = value;
                                    response.HasImageSource = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An IO or parse error stops the search of any remaining files; the response keeps
                // its earlier values.
                Log($"TryRecoverImageSource 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 当通过 FromResource 创建的图片 ResourceName 为空时，
        /// 通过 ImageSource 反查 Form 级 resx 中的 ResourceName。
        /// 用于保存时能复用原有的 resx 条目名，避免新建重复条目。
        /// </summary>
        private static void TryRecoverLocalResourceName(
            GetCurrentImageInfoResponse response, string formResx)
        {
            // Runs only when ResourceName is still empty, the form .resx path is known and exists,
            // and there is an ImageSource to look for.
            if (string.IsNullOrEmpty(response.ResourceName) &&
                !string.IsNullOrEmpty(formResx) &&
                !string.IsNullOrEmpty(response.ImageSource) &&
                System.IO.File.Exists(formResx))
            {
                try
                {
                    var imageSource = response.ImageSource;
                    var reader = new System.Resources.ResXResourceReader(formResx);
                    reader.UseResXDataNodes = false;
                    using (reader)
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            var value = entry.Value as string;
                            // The whole value must match exactly, by ordinal comparison. The first
                            // matching key goes into LocalResourceName, while ResourceName itself
                            // stays empty.
                            if (value != null && value == imageSource)
                            {
                                response.LocalResourceName = entry.Key?.ToString();
                                break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log($"TryRecoverLocalResourceName 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// 遍历 DesignerHost.Container.Components，返回第一个
        /// 类型为 Torlerel.Drawing.Image 的非空属性值。
        /// </summary>
        private static object FindImage(IDesignerHost designerHost)
        {
            // Components are scanned in container order, and each component's properties in
            // TypeDescriptor order; the first non-null image value wins.
            foreach (IComponent component in designerHost.Container.Components)
            {
                var descriptors = TypeDescriptor.GetProperties(component);
                foreach (PropertyDescriptor descriptor in descriptors)
                {
                    object imageValue;
                    try
                    {
                        imageValue = descriptor.GetValue(component);
                    }
                    catch (Exception ex)
                    {
                        Log("FindImage 访问属性 " + descriptor.Name + " 抛异常: " + ex.Message);
                        // A getter that throws is logged and skipped, so one bad property does not
                        // stop the scan.
                        continue;
                    }

                    if (imageValue != null && imageValue.GetType().FullName == "Torlerel.Drawing.Image")
                    {
                        return imageValue;
                    }
                }
            }

            Log("FindImage 遍历完成，未找到任何 Image 属性值");
            return null;
        }

        /// <summary>
        /// 从 IResourceService._basePath 获取项目基路径。
        /// </summary>
        private static string GetProjectBasePath(IDesignerHost designerHost)
        {
            try
            {
                var root = designerHost?.RootComponent;
                if (root?.Site != null)
                {
                    // The service is taken from the root component's site. A host with no root or
                    // site, a missing service, or a missing field all lead to null.
                    var resourceService = root.Site.GetService(typeof(IResourceService)) as IResourceService;
                    if (resourceService != null)
                    {
                        // The private field is looked up by name on the service's runtime type, so
                        // a type without a field of that name gives null.
                        var basePathField = resourceService.GetType()
                            .GetField("_basePath", BindingFlags.NonPublic | BindingFlags.Instance);
                        return basePathField?.GetValue(resourceService) as string;
                    }
                }
            }
            catch (Exception ex)
            {
                Log("GetProjectBasePath 异常: " + ex.GetType().FullName + ": " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// 从基路径 + RootComponentClassName 推导 Form 级 resx 文件路径。
        /// 例如 basePath="...Forms\Form2", className="Torlerel.Designer.Client.Forms.Form2"
        /// → "...Forms\Form2\Form2.resx"
        /// </summary>
        private static string TryDeriveFormResx(IDesignerHost designerHost)
        {
            var basePath = GetProjectBasePath(designerHost);
            var className = GetRootComponentClassName(designerHost);
            if (!string.IsNullOrEmpty(basePath) && !string.IsNullOrEmpty(className))
            {
                // Only the last dotted segment is used: class "App.Views.Main" with base "P" gives
                // "P\Main.resx".
                var parts = className.Split('.');
                return System.IO.Path.Combine(basePath, parts[parts.Length - 1] + ".resx");
            }
            return null;
        }

        /// <summary>
        /// 从 DesignerHost 上通过反射读取公共实例属性 RootComponentClassName，
        /// 返回 Form 类的全名如 "Torlerel.Designer.Client.Forms.Form2"。
        /// 无法获取时返回 null。
        /// </summary>
        private static string GetRootComponentClassName(IDesignerHost designerHost)
        {
            try
            {
                // Looked up on the host's runtime type; if the property is missing or holds a
                // non-string value, the result is null.
                var prop = designerHost?.GetType().GetProperty("RootComponentClassName",
                    BindingFlags.Public | BindingFlags.Instance);
                return prop?.GetValue(designerHost) as string;
            }
            catch (Exception ex)
            {
                Log("GetRootComponentClassName 异常: " + ex.GetType().FullName + ": " + ex.Message);
                return null;
            }
        }
    }
}
