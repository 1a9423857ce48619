/*
 * Builds a list of local-scope resource items from two sources. The first is the shared in-memory
 * table of local resources on ImageTypeConverter, read while holding a lock on that table. The
 * second is the form resx file named in the request. A case-insensitive name set carries over from
 * the first pass into the second, so resx keys already listed are skipped. A failure while reading
 * the resx is swallowed, and the response still holds every item collected up to that point.
 */
using System.Collections;
using System.Collections.Generic;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol;
using Torlerel.Designer.Protocol.Image;
using System.IO;
using System.Resources;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    /// <summary>
    /// Merges in-memory resources with image entries from the form resx; in-memory names come first
    /// and take precedence.
    /// </summary>
    [ExportRequestHandler("Image_ListLocalWithResx")]
    internal class ListLocalWithResxHandler
        : RequestHandler<ListLocalWithResxRequest, ListLocalWithResxResponse>
    {
        public override ListLocalWithResxResponse HandleRequest(ListLocalWithResxRequest request)
        {
            var response = new ListLocalWithResxResponse();
            // Case-insensitive so a resx key differing only in case from an in-memory name is not
            // listed twice.
            var names = new HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

            // 先返回内存中已注册的 LocalResource（当前会话）
            lock (TypeConverters.ImageTypeConverter._localResources)
            {
                // The lock is taken on the dictionary object itself, so it only excludes other
                // code that locks the same instance.
                foreach (var entry in TypeConverters.ImageTypeConverter._localResources)
                {
                    response.Items.Add(new ResourceItem
                    {
                        ResourceName = entry.Key,
                        DisplayName = entry.Key,
                        Scope = ResourceScope.Local
                    });
                    // In-memory entries are added to Items without checking the set; the set only
                    // filters the resx pass that follows.
                    names.Add(entry.Key);
                }
            }

            // 再读取 .resx 文件中未被覆盖的条目
            if (!string.IsNullOrEmpty(request.FormResxPath) && File.Exists(request.FormResxPath))
            {
                try
                {
                    var reader = new ResXResourceReader(request.FormResxPath);
                    reader.UseResXDataNodes = false;
                    // Setting BasePath makes relative file references inside the resx resolve
                    // against the resx file's own directory.
                    reader.BasePath = Path.GetDirectoryName(request.FormResxPath);
                    using (reader)
                    {
                        foreach (DictionaryEntry entry in reader)
                        {
                            var value = entry.Value as string;
                            // Only string values recognised as image content are listed; other
                            // resx entries are ignored.
                            if (value != null && TypeConverters.ImageTypeConverter.IsImageContent(value))
                            {
                                // Adding each listed key to the set below also stops a second resx
                                // key that differs only in case from being listed.
                                var key = entry.Key.ToString();
                                if (!names.Contains(key))
                                {
                                    response.Items.Add(new ResourceItem
                                    {
                                        ResourceName = key,
                                        DisplayName = key,
                                        Scope = ResourceScope.Local
                                    });
                                    names.Add(key);
                                }
                            }
                        }
                    }
                }
                catch { }
            }

            // Items keep their insertion order: in-memory entries first, then resx entries in file
            // order.
            return response;
        }
    }
}
