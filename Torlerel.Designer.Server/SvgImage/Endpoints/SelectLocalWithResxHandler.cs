/*
 * Answers SelectLocalWithResx by resolving a local SVG resource name, first from
 * SvgImageTypeConverter's shared runtime dictionary and, failing that, from the string entries of
 * the given form resx. A hit in the resx is written back into the dictionary, so the next request
 * for that name is served from memory. Either way the stored content goes to
 * SvgImage.FromResource; no match leaves Result unset.
 */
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
    [ExportRequestHandler("SelectLocalWithResx")]
    internal class SelectLocalWithResxHandler : RequestHandler<SelectLocalWithResxRequest, SelectLocalWithResxResponse>
    {
        public override SelectLocalWithResxResponse HandleRequest(SelectLocalWithResxRequest request)
        {
            SelectLocalWithResxResponse response = new SelectLocalWithResxResponse();
            string? svgContent = null;

            // 先尝试从运行时字典缓存查找
            lock (SvgImageTypeConverter._localResources)
            {
                // The lock is dropped before the file is read, so another request can add the same
                // name meanwhile; the later backfill simply overwrites it.
                SvgImageTypeConverter._localResources.TryGetValue(request.ResourceName, out svgContent);
            }

            if (svgContent != null)
            {
                response.Result = Torlerel.Drawing.SvgImage.FromResource(svgContent);
                return response;
            }

            // 回退：运行时字典中不存在时从指定的 resx 文件读取
            if (!string.IsNullOrEmpty(request.FormResxPath) && File.Exists(request.FormResxPath))
            {
                // No BasePath is set here and ReadStringValue does not catch, so an unreadable
                // entry or any I/O error aborts the search and returns an empty response.
                try
                {
                    ResXResourceReader reader = new ResXResourceReader(request.FormResxPath);
                    reader.UseResXDataNodes = true;

                    using (reader)
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            string? key = entry.Key?.ToString();

                            // Key matching ignores case, and the first matching key with a string
                            // value wins. Unlike the listing, the value is not checked with
                            // IsSvgContent.
                            if (string.Equals(key, request.ResourceName, System.StringComparison.OrdinalIgnoreCase))
                            {
                                string? value = ReadStringValue(entry.Value);

                                if (value != null)
                                {
                                    // 回填运行时字典缓存
                                    lock (SvgImageTypeConverter._localResources)
                                    {
                                        // Stored under the requested spelling rather than the
                                        // file's key, so "logo" requested for a "Logo" entry adds
                                        // "logo" to the dictionary.
                                        SvgImageTypeConverter._localResources[request.ResourceName] = value;
                                    }

                                    response.Result = Torlerel.Drawing.SvgImage.FromResource(value);
                                    return response;
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            return response;
        }

        private static string? ReadStringValue(object? entryValue)
        {
            if (entryValue is not ResXDataNode node) return null;

            string? typeName = node.GetValueTypeName((ITypeResolutionService?)null);
            if (typeName == null) return null;

            int comma = typeName.IndexOf(',');
            string fullName = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();
            if (!string.Equals(fullName, "System.String", System.StringComparison.Ordinal)) return null;

            return node.GetValue((ITypeResolutionService?)null) as string;
        }
    }
}
