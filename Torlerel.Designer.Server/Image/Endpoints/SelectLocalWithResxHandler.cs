/*
 * Resolves a named local image resource for the designer client. The shared in-memory map is
 * checked first. On a miss, the form's .resx file is scanned, and a matching string value is
 * cached in the map before use. If neither source yields a string, or reading the file throws, the
 * response comes back without Result set.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;
using System.Collections;
using System.IO;
using System.Resources;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_SelectLocalWithResx")]
    internal class SelectLocalWithResxHandler
        : RequestHandler<SelectLocalWithResxRequest, SelectLocalWithResxResponse>
    {
        public override SelectLocalWithResxResponse HandleRequest(SelectLocalWithResxRequest request)
        {
            var response = new SelectLocalWithResxResponse();

            // 先查内存缓存
            string path;
            lock (TypeConverters.ImageTypeConverter._localResources)
            {
                // The lock covers only the lookup, and path stays null when the name is absent.
                TypeConverters.ImageTypeConverter._localResources.TryGetValue(request.ResourceName, out path);
            }
            if (path != null)
            {
                response.Result = Drawing.Image.FromResource(path);
                return response;
            }

            // 回退到 .resx 文件
            if (!string.IsNullOrEmpty(request.FormResxPath) && File.Exists(request.FormResxPath))
            {
                try
                {
                    var reader = new ResXResourceReader(request.FormResxPath);
                    // With data nodes off, enumeration yields deserialized values, so entry.Value
                    // can be tested directly; BasePath lets relative file references inside the
                    // .resx resolve against its folder.
                    reader.UseResXDataNodes = false;
                    reader.BasePath = Path.GetDirectoryName(request.FormResxPath);
                    using (reader)
                    {
                        foreach (DictionaryEntry entry in reader)
                        {
                            // Keys compare ordinally and case-insensitively, the first matching
                            // entry whose value is a string wins, and non-string matches are
                            // passed over.
                            if (string.Equals(entry.Key?.ToString(), request.ResourceName,
                                System.StringComparison.OrdinalIgnoreCase))
                            {
                                var value = entry.Value as string;
                                if (value != null)
                                {
                                    // Caches the resx value so later list and select calls find it
                                    // in memory without rereading the file.
                                    lock (TypeConverters.ImageTypeConverter._localResources)
                                    {
                                        TypeConverters.ImageTypeConverter._localResources[request.ResourceName] = value;
                                    }
                                    response.Result = Drawing.Image.FromResource(value);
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
    }
}
