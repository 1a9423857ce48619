/*
 * Answers SelectProjectResource by finding an SVG string entry with the requested key in a chosen
 * project resx and returning it as a project resource. The resource name joins the class name
 * derived from the resx path to the key with a dot. For example, class MyApp.Properties.Resources
 * and key Logo give MyApp.Properties.Resources.Logo.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;
using Torlerel.Drawing;
using Torlerel.Designer.Protocol;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("SelectProjectResource")]
    internal class SelectProjectResourceHandler : RequestHandler<SelectProjectResourceRequest, SelectProjectResourceResponse>
    {
        public override SelectProjectResourceResponse HandleRequest(SelectProjectResourceRequest request)
        {
            SelectProjectResourceResponse response = new SelectProjectResourceResponse();

            if (!System.IO.File.Exists(request.ResxPath)) return response;

            // 以 resx 所在目录为基准解析其中的文件引用条目，不改动进程的工作目录
            string resxDir = Path.GetDirectoryName(request.ResxPath);

            // Errors opening or parsing the resx are swallowed and leave Result unset.
            try
            {
                ResXResourceReader reader = new ResXResourceReader(request.ResxPath);
                reader.UseResXDataNodes = true;
                reader.BasePath = resxDir;

                using (reader)
                {
                    foreach (System.Collections.DictionaryEntry entry in reader)
                    {
                        // Each entry's value is read before its key is compared, so every string
                        // entry up to the match is loaded. ReadStringValue swallows per-entry
                        // failures so that they do not end the search.
                        string? value = ReadStringValue(entry.Value);

                        if (value == null) continue;

                        string key = entry.Key?.ToString();

                        if (!string.Equals(key, request.ResourceName, StringComparison.OrdinalIgnoreCase)) continue;

                        // An empty string or non-SVG text under the right key is passed over and
                        // the search continues. The request's spelling of the key, not the file's,
                        // goes into the resource name.
                        if (!string.IsNullOrEmpty(value) && SvgImageTypeConverter.IsSvgContent(value))
                        {
                            string className = SvgImageTypeConverter.DeriveResourceClassName(request.ResxPath);
                            string resourceName = className + "." + request.ResourceName;
                            response.Result = Torlerel.Drawing.SvgImage.FromProjectResource(resourceName, value);
                            return response;
                        }
                    }
                }
            }
            catch { }

            return response;
        }

        private static string? ReadStringValue(object? entryValue)
        {
            if (entryValue is not ResXDataNode node) return null;

            string? typeName = node.GetValueTypeName((ITypeResolutionService?)null);
            if (typeName == null) return null;

            int comma = typeName.IndexOf(',');
            string fullName = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();
            if (!string.Equals(fullName, "System.String", StringComparison.Ordinal)) return null;

            // An entry whose value cannot be read, such as a file reference to a missing file, is
            // skipped rather than ending the whole search.
            try { return node.GetValue((ITypeResolutionService?)null) as string; }
            catch { return null; }
        }
    }
}
