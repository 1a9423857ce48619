/*
 * Answers ListLocalWithResx by merging two sources of local SVG resource names: the shared runtime
 * dictionary in SvgImageTypeConverter, then string entries of the given form resx that pass
 * IsSvgContent. A case-insensitive set of seen keys links the two passes, so each name appears
 * once and the dictionary's spelling wins. ReadStringValue limits the resx entries to readable
 * strings.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Resources;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("ListLocalWithResx")]
    internal class ListLocalWithResxHandler : RequestHandler<ListLocalWithResxRequest, ListLocalWithResxResponse>
    {
        public override ListLocalWithResxResponse HandleRequest(ListLocalWithResxRequest request)
        {
            ListLocalWithResxResponse response = new ListLocalWithResxResponse();
            // OrdinalIgnoreCase mirrors the case-insensitive key matching of the select handlers,
            // so "Logo" in the dictionary hides "logo" in the resx.
            HashSet<string> seenKeys = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

            // 先枚举运行时本地资源
            lock (SvgImageTypeConverter._localResources)
            {
                // Dictionary entries are listed without an IsSvgContent check; only resx entries
                // are filtered.
                foreach (KeyValuePair<string, string> kvp in SvgImageTypeConverter._localResources)
                {
                    response.Items.Add(new ResourceItem
                    {
                        ResourceName = kvp.Key,
                        DisplayName = kvp.Key,
                        Scope = ResourceScope.Local
                    });
                    seenKeys.Add(kvp.Key);
                }
            }

            // 再从当前 Form 的 resx 读取（适用于设计器重启后 converter 未初始化的情况）
            if (!string.IsNullOrEmpty(request.FormResxPath) && File.Exists(request.FormResxPath))
            {
                // Any failure while reading the file is swallowed. Items added before it remain,
                // so the list can be partial, but the dictionary entries are always returned.
                try
                {
                    ResXResourceReader reader = new ResXResourceReader(request.FormResxPath);
                    reader.UseResXDataNodes = true;
                    // BasePath makes relative file references inside the resx resolve against the
                    // resx's own folder rather than the process working directory.
                    reader.BasePath = Path.GetDirectoryName(request.FormResxPath);

                    using (reader)
                    {
                        foreach (System.Collections.DictionaryEntry entry in reader)
                        {
                            string? value = ReadStringValue(entry.Value);

                            if (value != null && SvgImageTypeConverter.IsSvgContent(value))
                            {
                                string key = entry.Key.ToString();

                                if (!seenKeys.Contains(key))
                                {
                                    response.Items.Add(new ResourceItem
                                    {
                                        ResourceName = key,
                                        DisplayName = key,
                                        Scope = ResourceScope.Local
                                    });
                                    seenKeys.Add(key);
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            return response;
        }

        /// <summary>
        /// Uses the same type-name check as the other handlers' copies: "System.String, mscorlib"
        /// trims to "System.String", and non-strings are skipped before any value is read.
        /// </summary>
        private static string? ReadStringValue(object? entryValue)
        {
            if (entryValue is not ResXDataNode node) return null;

            string? typeName = node.GetValueTypeName((ITypeResolutionService?)null);
            if (typeName == null) return null;

            int comma = typeName.IndexOf(',');
            string fullName = (comma >= 0 ? typeName.Substring(0, comma) : typeName).Trim();
            if (!string.Equals(fullName, "System.String", System.StringComparison.Ordinal)) return null;

            // An entry whose value cannot be read, such as a file reference to a missing file, is
            // left out rather than ending the whole listing.
            try { return node.GetValue((ITypeResolutionService?)null) as string; }
            catch { return null; }
        }
    }
}
