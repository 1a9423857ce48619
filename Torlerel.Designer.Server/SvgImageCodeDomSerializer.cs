/*
 * Turns a design-time Torlerel SvgImage into the CodeDom expression assigned in generated designer
 * code, reading its state through reflection. A null value becomes SvgImage.Empty. A set
 * ResourceName becomes a FromProjectResource call naming the resolved resource class. A set
 * SvgSource is Base64-encoded, stored in the form's resources and wrapped in FromResource. Other
 * values go to the base serializer, and Log writes diagnostics only while DesignerLogSwitch is
 * enabled.
 */
using System;
using System.CodeDom;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using Microsoft.DotNet.DesignTools.Serialization;
using Torlerel.TypeConverters;
using Torlerel.Designer.Protocol;

namespace Torlerel.Designer.Server
{
    public class SvgImageCodeDomSerializer : CodeDomSerializer
    {
        /// <summary>
        /// Assembly-qualified so Type.GetType can resolve it at design time; null when the Torlerel
        /// assembly cannot be found.
        /// </summary>
        private static readonly string SvgImageTypeName = "Torlerel.Drawing.SvgImage, Torlerel";

        // 诊断日志，仅在 DesignerLogSwitch 开启时写入
        private static void Log(string message)
        {
            if (!DesignerLogSwitch.Enabled) return;
            // Logging errors are swallowed so they never interrupt serialization.
            try
            {
                string logPath = @"D:\SvgEditor_Serializer_V2.txt";
                string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string logLine = $"[{timestamp}] [SERIALIZER] {message}\r\n";
                File.AppendAllText(logPath, logLine);
            }
            catch { }
        }

        public override object Serialize(IDesignerSerializationManager manager, object value)
        {
            // value 为 null 时生成 SvgImage.Empty 占位表达式，保留赋值
            if (value == null)
            {
                Log("value=null, 降级生成 SvgImage.Empty 占位表达式（保留赋值，避免数据丢失）");
                var svgImageTypeInNull = Type.GetType(SvgImageTypeName);
                if (svgImageTypeInNull != null)
                {
                    // Emits SvgImage.Empty so the assignment stays in the generated code.
                    return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(svgImageTypeInNull), "Empty");
                }
                return base.Serialize(manager, value);
            }
            // Exact full-name match, so a derived type is handed to the base serializer.
            if (value.GetType().FullName != "Torlerel.Drawing.SvgImage")
                return base.Serialize(manager, value);

            // Uses the value's runtime type when the assembly-qualified name does not resolve.
            var svgImageType = Type.GetType(SvgImageTypeName) ?? value.GetType();

            // A property the type lacks gives null below, which counts as not set.
            var resourceNameProp = value.GetType().GetProperty("ResourceName");
            var svgSourceProp = value.GetType().GetProperty("SvgSource");
            var resourceClassProp = value.GetType().GetProperty("ResourceClassName");

            var resourceName = resourceNameProp?.GetValue(value) as string;
            var svgSource = svgSourceProp?.GetValue(value) as string;
            var resourceClassName = resourceClassProp?.GetValue(value) as string;

            // ResourceName wins over SvgSource when both are set.
            if (!string.IsNullOrEmpty(resourceName))
            {
                // 通过正向枚举类型解析完整 resx 类名
                // 同时校验 ResourceManager 可用性 反射失败也不影响后续类名识别
                string? fullResourceClassName = ResolveFullResourceClassName(resourceClassName ?? "Properties.Resources",
                    (manager.GetService(typeof(IDesignerHost)) as IDesignerHost)?.RootComponentClassName);
                // The resolved name may still be the relative one, or null, which
                // SerializeProjectResource replaces with Properties.Resources.
                return SerializeProjectResource(svgImageType, resourceName, fullResourceClassName);
            }

            if (!string.IsNullOrEmpty(svgSource))
                return SerializeLocalResource(manager, svgImageType, svgSource);

            // Reached when neither ResourceName nor SvgSource is set.
            return base.Serialize(manager, value);
        }

        // 通过正向反射扫描所有程序集 枚举类型 按后缀匹配资源类 直接读取 ResourceManager.BaseName 获取完整类名
        // The project and the libraries it references can each hold a matching class; the one sharing
        // the most leading namespace parts with the designed class wins, the first found on a tie.
        private static string? ResolveFullResourceClassName(string resourceClassName, string? rootComponentClassName)
        {
            string? bestBaseName = null;
            // Negative start lets a candidate with zero shared parts still be taken.
            int bestShared = -1;
            // Example: root "App.Views.Editor" against candidates "App.Properties.Resources" (one
            // shared part) and "Shared.Properties.Resources" (none) picks the first.
            var rootParts = (rootComponentClassName ?? "").Split('.');
            try
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (var asm in assemblies)
                {
                    Type[] types;
                    // Assemblies that fail to enumerate their types are skipped.
                    try { types = asm.GetTypes(); }
                    catch { continue; }

                    foreach (var t in types)
                    {
                        // Requiring the dot before the suffix matches whole namespace segments
                        // only.
                        if (t.FullName == null || !t.FullName.EndsWith("." + resourceClassName, StringComparison.Ordinal))
                            continue;

                        try
                        {
                            // Reflection on the static ResourceManager and its BaseName avoids
                            // referencing the resource class's assembly; the BaseName string is
                            // what is returned as the class name.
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
                                // Only a strictly better prefix replaces the current choice, so
                                // the first of equal candidates stays.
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
            // With no usable candidate the relative name passed in is returned unchanged.
            if (bestBaseName != null)
                return bestBaseName;
            Log("ResolveFullResourceClassName: 未找到完整资源类名，回退相对名 " + resourceClassName);
            return resourceClassName;
        }

        private static CodeExpression SerializeProjectResource(
            Type svgImageType, string resourceName, string? resourceClassName)
        {
            // Null or empty falls back to Properties.Resources.
            string cls = !string.IsNullOrEmpty(resourceClassName) ? resourceClassName! : "Properties.Resources";
            string fullName = cls + "." + resourceName;
            Log("Project resource: " + fullName);

            var classRef = new CodeTypeReferenceExpression(cls);
            // Example: class "App.Properties.Resources" and name "Icon" produce
            // SvgImage.FromProjectResource("App.Properties.Resources.Icon",
            // App.Properties.Resources.Icon).
            var resRef = new CodePropertyReferenceExpression(classRef, resourceName);

            // 生成 SvgImage.FromProjectResource 调用
            // 显式传两个参数：fullName + 资源属性表达式
            return new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(svgImageType),
                "FromProjectResource",
                new CodePrimitiveExpression(fullName),
                resRef);
        }

        private CodeExpression SerializeLocalResource(
            IDesignerSerializationManager manager, Type svgImageType, string svgSource)
        {
            // The resources hold the Base64 form produced by the same encoder the AddLocalResource
            // handler uses, not the raw SVG text.
            string encoded = SvgImageTypeConverter.EncodeSvgToBase64(svgSource);
            var resourceExpression = base.SerializeToResourceExpression(manager, encoded);
            if (resourceExpression == null)
            {
                Log("WARNING: SerializeToResourceExpression returned null");
                // Returning null here makes Serialize return null for this value.
                return null;
            }
            Log("Local resource OK");
            return new CodeMethodInvokeExpression(
                new CodeTypeReferenceExpression(svgImageType),
                "FromResource",
                resourceExpression);
        }
    }
}
