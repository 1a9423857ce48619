/*
 * Turns a design-time Torlerel image into the CodeDom expression that the generated designer code
 * assigns. It reads the image's state through reflection rather than a typed reference. Serialize
 * picks one of three forms: a null value becomes the type's Empty field, a set ResourceName
 * becomes a FromProjectResource call, and a set ImageSource is stored in the form's resources and
 * wrapped in FromResource. For the project-resource form, ResolveFullResourceClassName first finds
 * the full resource class name. Every other value, including other types, goes to the base
 * serializer.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Serialization;
using Torlerel.Designer.Protocol;

namespace Torlerel.Designer.Server
{
    /// <summary>
    /// Writes a Torlerel image as a factory call: a project resource when ResourceName is set,
    /// otherwise an embedded resource holding ImageSource.
    /// </summary>
    public class ImageCodeDomSerializer : CodeDomSerializer
    {
        /// <summary>
        /// Assembly-qualified, so Type.GetType can resolve it without a compile-time reference; it
        /// yields null when the Torlerel assembly cannot be found.
        /// </summary>
        private static readonly string ImageTypeName = "Torlerel.Drawing.Image, Torlerel";

        // 诊断日志，仅在 DesignerLogSwitch 开启时写入
        private static void Log(string message)
        {
            if (!DesignerLogSwitch.Enabled) return;
            // Any I/O error is swallowed, so diagnostics cannot make serialization fail; the
            // timestamp carries milliseconds to order entries written in quick succession.
            try
            {
                string logPath = @"D:\ImageEditor_Serializer_V2.txt";
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string logLine = $"[{timestamp}] [SERIALIZER] {message}\r\n";
                File.AppendAllText(logPath, logLine);
            }
            catch { }
        }

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // value 为 null 时生成 Image.Empty 占位表达式，保留赋值
            if (value == null)
            {
                Log("value=null, 降级生成 Image.Empty 占位表达式（保留赋值，避免数据丢失）");
                var imageTypeInNull = Type.GetType(ImageTypeName);
                if (imageTypeInNull != null)
                {
                    // Produces the expression ImageType.Empty, so the property assignment is still
                    // written instead of being dropped.
                    return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(imageTypeInNull), "Empty");
                }
                return base.Serialize(manager, value);
            }
            // Compared by full name, so a subclass of the image type does not match and goes to
            // the base serializer.
            if (value.GetType().FullName != "Torlerel.Drawing.Image")
                return base.Serialize(manager, value);

            // Falls back to the value's own runtime type when the assembly-qualified name does not
            // resolve.
            var imageType = Type.GetType(ImageTypeName) ?? value.GetType();

            // A missing property leaves its value below null, which is treated the same as not
            // set.
            var resourceNameProp = value.GetType().GetProperty("ResourceName");
            var imageSourceProp = value.GetType().GetProperty("ImageSource");
            var resourceClassProp = value.GetType().GetProperty("ResourceClassName");

            var resourceName = resourceNameProp?.GetValue(value) as string;
            var imageSource = imageSourceProp?.GetValue(value) as string;
            var resourceClassName = resourceClassProp?.GetValue(value) as string;

            // ResourceName takes precedence: when it and ImageSource are both set, only the
            // project resource is written.
            if (!string.IsNullOrEmpty(resourceName))
            {
                // With no ResourceClassName the conventional Properties.Resources suffix is
                // searched; the root class name, null when no designer host is available, only
                // ranks the candidates.
                string fullResourceClassName = ResolveFullResourceClassName(resourceClassName ?? "Properties.Resources",
                    (manager.GetService(typeof(IDesignerHost)) as IDesignerHost)?.RootComponentClassName);
                return SerializeProjectResource(imageType, resourceName, fullResourceClassName);
            }

            if (!string.IsNullOrEmpty(imageSource))
                return SerializeLocalResource(manager, imageType, imageSource);

            return base.Serialize(manager, value);
        }

        // 通过正向反射扫描所有程序集 枚举类型 按后缀匹配资源类 直接读取 ResourceManager.BaseName 获取完整类名
        // The project and the libraries it references can each hold a matching class; the one sharing
        // the most leading namespace parts with the designed class wins, the first found on a tie.
        private static string ResolveFullResourceClassName(string resourceClassName, string rootComponentClassName)
        {
            string bestBaseName = null;
            // Starts below zero so that even a candidate sharing no namespace parts is accepted.
            int bestShared = -1;
            // Example: root "MyApp.Forms.MainForm" splits into MyApp, Forms, MainForm; candidate
            // "MyApp.Properties.Resources" shares one part and "Lib.Properties.Resources" none, so
            // the first is chosen.
            var rootParts = (rootComponentClassName ?? "").Split('.');
            try
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var asm in assemblies)
                {
                    Type[] types;
                    // An assembly whose types cannot be loaded is skipped instead of ending the
                    // search.
                    try { types = asm.GetTypes(); }
                    catch { continue; }

                    foreach (var t in types)
                    {
                        // The leading dot makes the match whole-segment: "Properties.Resources"
                        // matches "MyApp.Properties.Resources" but not
                        // "MyAppProperties.Resources".
                        if (t.FullName == null || !t.FullName.EndsWith("." + resourceClassName, StringComparison.Ordinal))
                            continue;

                        try
                        {
                            // The static ResourceManager property and its BaseName are read by
                            // reflection, so any matching class works without referencing its
                            // assembly; the base name, not the type's FullName, is what gets
                            // returned.
                            var rmProp = t.GetProperty("ResourceManager", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
                            var rm = rmProp?.GetValue(null);
                            var baseNameProp = rm?.GetType().GetProperty("BaseName");
                            var baseName = baseNameProp?.GetValue(rm) as string;
                            if (!string.IsNullOrEmpty(baseName))
                            {
                                Log($"ResolveFullResourceClassName: 程序集={asm.GetName().Name}, 类型={t.FullName}, BaseName={baseName}");
                                var parts = baseName!.Split('.');
                                int shared = 0;
                                while (shared < parts.Length && shared < rootParts.Length && parts[shared] == rootParts[shared])
                                    shared++;
                                // Strictly greater, so on a tie the earlier match is kept.
                                if (shared > bestShared)
                                {
                                    bestBaseName = baseName;
                                    bestShared = shared;
                                }
                            }
                        }
                        catch (Exception inner)
                        {
                            Log($"ResolveFullResourceClassName 反射异常: {t.FullName}: {inner.GetType().FullName}: {inner.Message}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log("ResolveFullResourceClassName 整体异常: " + ex.GetType().FullName + ": " + ex.Message);
            }
            // When no candidate yielded a BaseName, the relative name is returned and emitted as
            // given.
            if (bestBaseName != null)
                return bestBaseName;
            Log("ResolveFullResourceClassName: 未找到完整资源类名，回退相对名 " + resourceClassName);
            return resourceClassName;
        }

        private static CodeExpression SerializeProjectResource(
            Type imageType, string resourceName, string resourceClassName)
        {
            // An empty class name falls back to Properties.Resources.
            string cls = !string.IsNullOrEmpty(resourceClassName) ? resourceClassName : "Properties.Resources";
            string fullName = cls + "." + resourceName;
            Log("Project resource: " + fullName);

            var classRef = new CodeTypeReferenceExpression(cls);
            var resRef = new CodePropertyReferenceExpression(classRef, resourceName);

            // Example: class "MyApp.Properties.Resources" and name "Logo" produce
            // ImageType.FromProjectResource("MyApp.Properties.Resources.Logo",
            // MyApp.Properties.Resources.Logo), passing the qualified name and the resource
            // property value.
            return new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(imageType),
                "FromProjectResource",
                new CodePrimitiveExpression(fullName),
                resRef);
        }

        private CodeExpression SerializeLocalResource(
            IDesignerSerializationManager manager, Type imageType, string imageSource)
        {
            // The base serializer stores the source string in the designer's resources and returns
            // an expression that reads it back.
            var resourceExpression = base.SerializeToResourceExpression(manager, imageSource);
            if (resourceExpression == null)
            {
                Log("WARNING: SerializeToResourceExpression returned null");
                // A null result propagates, so Serialize returns null for this value.
                return null;
            }
            Log("Local resource OK");
            return new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(imageType),
                "FromResource",
                resourceExpression);
        }
    }
}
