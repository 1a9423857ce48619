/*
 * Rebuilds the SvgImage details for the value in a GetCurrentImageInfo request. HandleRequest
 * finds the session's designer host. DeriveCurrentInfo then reads ResourceName, ResourceClassName
 * and SvgSource from that value, or from the first SvgImage found on any component, and tries to
 * fill one gap from resx files: the SVG text by key across the project folder, or the key by SVG
 * text in the form's resx. The project folder is a private field of the root component's resource
 * service, read by reflection. Failures are logged and end in a partly or wholly empty response
 * rather than an exception to the caller.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Reflection;
using System.Resources;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("GetCurrentImageInfo")]
    internal class GetCurrentImageInfoHandler : RequestHandler<GetCurrentImageInfoRequest, GetCurrentImageInfoResponse>
    {
        public override GetCurrentImageInfoResponse HandleRequest(GetCurrentImageInfoRequest request)
        {
            // Any exception not caught further down, from reflection or file access, is logged
            // here and turned into an empty response.
            try
            {
                IDesignerHost host = GetDesignerHost(request.SessionId);

                if (host == null)
                {
                    Log("GetDesignerHost 返回 null，无法定位设计器宿主");
                    return new GetCurrentImageInfoResponse();
                }

                return DeriveCurrentInfo(host, request.Value);
            }
            catch (Exception ex)
            {
                Log($"HandleRequest 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
                return new GetCurrentImageInfoResponse();
            }
        }

        /// <summary>
        /// Returns the entry's text only when it is a ResXDataNode whose declared type is
        /// System.String, checking the type name first so that non-string entries are never
        /// materialized. An assembly-qualified name such as "System.String, mscorlib" is cut at the
        /// first comma and trimmed to "System.String". Unlike the copies in the list and project
        /// handlers, GetValue is not wrapped here, so an unreadable entry throws to the caller's
        /// catch and ends that caller's scan.
        /// </summary>
        private static string? ReadStringValue(object? entryValue)
        {
            if (entryValue is not ResXDataNode node) return null;

            string? typeName = node.GetValueTypeName((ITypeResolutionService?)null);
            if (typeName == null) return null;

            int comma = typeName.IndexOf(',');
            string fullName = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();
            if (!string.Equals(fullName, "System.String", StringComparison.Ordinal)) return null;

            return node.GetValue((ITypeResolutionService?)null) as string;
        }

        /// <summary>
        /// Writes only when DesignerLogSwitch.Enabled is set, appending one timestamped line per
        /// call. Any file error is swallowed, so logging cannot throw into a handler.
        /// </summary>
        private static void Log(string message)
        {
            if (!Torlerel.Designer.Protocol.DesignerLogSwitch.Enabled) return;
            try
            {
                string logFilePath = @"D:\SvgEditor_Server_V2.txt";
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string logMessage = $"[{timestamp}] [SERVER-HANDLER] {message}\r\n";
                File.AppendAllText(logFilePath, logMessage);
            }
            catch { }
        }

        /// <summary>
        /// 通过已知变更的属性值 + 设计器宿主反推当前 SvgImage 的完整信息：
        /// 1. 直接使用 value 还原 SvgImage 的 ResourceName / ResourceClassName / SvgSource
        /// 2. 通过 _basePath + rootClassName 定位当前 Form 对应的 resx 文件
        /// 3. 若 SvgSource 为空，尝试根据 ResourceName + ResourceClassName 在 resx 中查找
        /// 4. 若 ResourceName 为空，尝试根据 SvgSource 在 resx 中反查对应的键名
        /// </summary>
        private static GetCurrentImageInfoResponse DeriveCurrentInfo(IDesignerHost designerHost, object value)
        {
            // Starts empty and is returned as-is on every early exit, so callers get fields at
            // their defaults instead of an error.
            GetCurrentImageInfoResponse response = new GetCurrentImageInfoResponse();

            IComponent rootComponent = designerHost?.RootComponent;

            // Without a sited root component there is no service provider, so neither the project
            // folder nor the form resx could be located.
            if (rootComponent == null || rootComponent.Site == null)
            {
                Log("RootComponent 或 Site 为空，返回空响应");
                return response;
            }

            // Computed before the value check. It may be null when the base path or root class
            // name is unavailable, which later only disables the key lookup.
            string currentFormResx = TryDeriveFormResx(designerHost);

            // 无 value 则无法获取 SvgImage 属性，直接返回空，不再遍历其他组件
            if (value == null)
            {
                Log("传入 value 为 null，返回空响应（不遍历其他组件）");
                return response;
            }

            // 直接从 value 还原 SvgImage 的核心属性
            object targetSvgImage = value;

            // Compared by full type name rather than by type reference, so any loaded type with
            // that name counts. The fallback search returns the first SvgImage on any component,
            // which need not belong to the component the value came from.
            if (value.GetType().FullName != "Torlerel.Drawing.SvgImage")
            {
                // 若 value 不是 SvgImage 本身（可能是 String 等），则尝试遍历组件查找
                targetSvgImage = FindSvgImage(designerHost);
            }

            if (targetSvgImage == null)
            {
                Log("未找到任何 SvgImage 属性值，返回空响应");
                return response;
            }

            ReadSvgImageProperties(targetSvgImage, response);

            // 尝试恢复缺失的值（Drop 时 ResourceName 为空，Paste 后 SvgSource 为空等）
            TryRecoverSvgSource(response, designerHost);
            // The two recoveries have opposite preconditions on ResourceName, so at most one of
            // them changes the response: a named image can gain its SVG text, and an unnamed one
            // can gain a local key.
            TryRecoverLocalResourceName(response, currentFormResx);

            return response;
        }

        /// <summary>
        /// 读取 SvgImage 对象上的核心属性值
        /// </summary>
        private static void ReadSvgImageProperties(object svgImage, GetCurrentImageInfoResponse response)
        {
            try
            {
                // Properties are looked up by name on the runtime type. A missing one gives a null
                // PropertyInfo and so a null value instead of an exception.
                PropertyInfo resourceNameProp = svgImage.GetType().GetProperty("ResourceName");
                PropertyInfo svgSourceProp = svgImage.GetType().GetProperty("SvgSource");
                PropertyInfo resourceClassNameProp = svgImage.GetType().GetProperty("ResourceClassName");

                response.ResourceName = resourceNameProp?.GetValue(svgImage) as string;
                string svgSource = svgSourceProp?.GetValue(svgImage) as string;
                response.ResourceClassName = resourceClassNameProp?.GetValue(svgImage) as string;
                response.SvgSource = svgSource;
                // True only for a non-empty string; a non-string SvgSource value becomes null
                // through the as cast.
                response.HasSvgSource = !string.IsNullOrEmpty(svgSource);
            }
            catch (Exception ex)
            {
                // Fields assigned before the exception keep their values; the rest stay unset.
                Log($"ReadSvgImageProperties 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 当 ResourceName 和 ResourceClassName 都有值但 SvgSource 为空时，
        /// 根据 _basePath 定位对应的 resx 文件，并用 ResourceName + ResourceClassName
        /// 精确匹配并读取 resx 中的内容（绝对路径/其他 Form 的 resx）
        /// </summary>
        private static void TryRecoverSvgSource(GetCurrentImageInfoResponse response, IDesignerHost designerHost)
        {
            // Needs both name and class to pick a file and a key, and does nothing when the text
            // is already known.
            if (string.IsNullOrEmpty(response.ResourceName) || string.IsNullOrEmpty(response.ResourceClassName)) return;
            if (!string.IsNullOrEmpty(response.SvgSource)) return;

            string basePath = GetProjectBasePath(designerHost);
            if (string.IsNullOrEmpty(basePath)) return;

            try
            {
                // Searches every resx below the project folder, including bin and obj, unlike the
                // resx listing handler, which skips those folders; each request repeats the full
                // scan.
                string[] resxFiles = Directory.GetFiles(basePath, "*.resx", SearchOption.AllDirectories);

                foreach (string resxPath in resxFiles)
                {
                    // 只匹配 ResourceClassName 对应的 resx（或其短名结尾，处理 relative 名匹配 full class name 的情况）
                    string derivedClass = SvgImageTypeConverter.DeriveResourceClassName(resxPath);
                    // Matches the derived class exactly or as a dotted suffix: a derived
                    // "Resources" matches "MyApp.Resources" but not "MyApp.AppResources", because
                    // the dot is required.
                    bool classMatched = derivedClass == response.ResourceClassName
                        || (response.ResourceClassName?.EndsWith("." + derivedClass, StringComparison.Ordinal) == true);

                    if (!classMatched) continue;

                    // UseResXDataNodes makes each entry value a ResXDataNode, which
                    // ReadStringValue requires; without it every entry would read as null.
                    ResXResourceReader reader = new ResXResourceReader(resxPath);
                    reader.UseResXDataNodes = true;

                    using (reader)
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            // Keys compare case-insensitively. A matching key whose value is not
                            // SVG text lets the search go on to later entries and files.
                            if (string.Equals(entry.Key?.ToString(), response.ResourceName, StringComparison.OrdinalIgnoreCase))
                            {
                                string? value = ReadStringValue(entry.Value);
                                if (value != null && SvgImageTypeConverter.IsSvgContent(value))
                                {
                                    // The stored string goes through DecodeBase64ToSvg, and this
                                    // first hit ends the whole search.
                                    response.SvgSource = SvgImageTypeConverter.DecodeBase64ToSvg(value);
                                    response.HasSvgSource = true;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure in any file, including an unreadable entry, stops the search and
                // leaves SvgSource empty.
                Log($"TryRecoverSvgSource 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 当 ResourceName 为空但需要反查本地资源键名时：
        /// 扫描当前 Form 的 resx 中匹配 SvgSource 的条目
        /// </summary>
        private static void TryRecoverLocalResourceName(GetCurrentImageInfoResponse response, string? formResx)
        {
            if (!string.IsNullOrEmpty(response.ResourceName)) return;
            if (string.IsNullOrEmpty(formResx)) return;
            if (string.IsNullOrEmpty(response.SvgSource)) return;
            if (!File.Exists(formResx)) return;

            try
            {
                // Both sides pass through NormalizeLineEndings, so the comparison is between
                // normalized forms of the stored text and the current text.
                string targetNormalized = SvgImageTypeConverter.NormalizeLineEndings(response.SvgSource);

                ResXResourceReader reader = new ResXResourceReader(formResx);
                reader.UseResXDataNodes = true;

                using (reader)
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        // Every string entry is decoded and compared, with no IsSvgContent filter.
                        // The first equal entry in file order supplies the key.
                        string? value = ReadStringValue(entry.Value);
                        if (value != null)
                        {
                            string? content = SvgImageTypeConverter.DecodeBase64ToSvg(value);
                            if (SvgImageTypeConverter.NormalizeLineEndings(content) == targetNormalized)
                            {
                                response.LocalResourceName = entry.Key?.ToString();
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception leaves LocalResourceName unset while keeping the rest of the
                // response.
                Log($"TryRecoverLocalResourceName 异常: {ex.GetType().FullName}: {ex.Message}\r\n{ex.StackTrace}");
            }
        }

        /// <summary>
        /// 通过 DesignerHost.Container 遍历并查找任意组件上的 SvgImage 属性值
        /// </summary>
        private static object FindSvgImage(IDesignerHost designerHost)
        {
            // Walks components in container order and their properties in descriptor order. With
            // several SvgImage properties, which one is returned depends on that order.
            foreach (IComponent component in designerHost.Container.Components)
            {
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);

                foreach (PropertyDescriptor property in properties)
                {
                    object propValue;

                    // A throwing getter only skips that property, so one property's exception does
                    // not end the walk.
                    try
                    {
                        propValue = property.GetValue(component);
                    }
                    catch(Exception ex)
                    {
                        Log($"FindSvgImage 访问属性 {property.Name} 抛异常: {ex.Message}");
                        continue;
                    }

                    if (propValue != null && propValue.GetType().FullName == "Torlerel.Drawing.SvgImage")
                    {
                        return propValue;
                    }
                }
            }

            Log("FindSvgImage 遍历完成，未找到任何 SvgImage 属性值");
            return null;
        }

        /// <summary>
        /// 通过反射从 IResourceService 实现的私有字段 _basePath 读取项目路径
        /// </summary>
        private static string GetProjectBasePath(IDesignerHost designerHost)
        {
            try
            {
                IComponent rootComponent = designerHost.RootComponent;

                if (rootComponent != null && rootComponent.Site != null)
                {
                    IResourceService resourceService =
                        rootComponent.Site.GetService(typeof(IResourceService)) as IResourceService;

                    if (resourceService != null)
                    {
                        // The field belongs to whatever IResourceService implementation the site
                        // supplies. If that type has no such field, or the field holds a
                        // non-string, the result is null rather than an error.
                        FieldInfo basePathField = resourceService.GetType().GetField("_basePath", BindingFlags.Instance | BindingFlags.NonPublic);
                        return basePathField?.GetValue(resourceService) as string;
                    }
                }
            }
            catch(Exception ex)
            {
                Log($"GetProjectBasePath 异常: {ex.GetType().FullName}: {ex.Message}");
            }

            // Also reached when the root component is unsited or the service is absent.
            return null;
        }

        /// <summary>
        /// 尝试根据当前设计器反推当前 Form 对应的 resx 文件路径
        /// _basePath + rootClassName（取命名空间最后一段）+ ".resx"
        /// </summary>
        private static string TryDeriveFormResx(IDesignerHost designerHost)
        {
            string basePath = GetProjectBasePath(designerHost);
            string className = GetRootComponentClassName(designerHost);

            if (!string.IsNullOrEmpty(basePath) && !string.IsNullOrEmpty(className))
            {
                // LastIndexOf returns -1 when there is no dot, so adding 1 keeps the whole name.
                // For example, "MyApp.Forms.MainForm" gives "MainForm" and the path
                // base\MainForm.resx, which is looked for only directly in the base folder.
                string shortName = className.Substring(className.LastIndexOf('.') + 1);
                return Path.Combine(basePath, shortName + ".resx");
            }

            return null;
        }

        /// <summary>
        /// 通过反射读取设计器宿主的 RootComponentClassName 属性
        /// </summary>
        private static string GetRootComponentClassName(IDesignerHost designerHost)
        {
            try
            {
                // Resolved as a public instance property of the host's runtime type; if none
                // exists or it holds a non-string, the result is null.
                PropertyInfo rootClassNameProp = designerHost.GetType()
                    .GetProperty("RootComponentClassName", BindingFlags.Instance | BindingFlags.Public);

                return rootClassNameProp?.GetValue(designerHost) as string;
            }
            catch(Exception ex)
            {
                Log($"GetRootComponentClassName 异常: {ex.GetType().FullName}: {ex.Message}");
                return null;
            }
        }
    }
}
