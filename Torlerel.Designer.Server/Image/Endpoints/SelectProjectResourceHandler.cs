/*
 * Looks up one named entry in a resx file and, when its string value is image content, returns an
 * image built from the resx's derived class name and that value. Entries are read as plain values,
 * keys match without regard to case, and the first matching image entry wins. A missing file, no
 * match or any read error all give a response with no Result set.
 */
using System.Collections;
using System.IO;
using System.Resources;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;
using ImageType = Torlerel.Drawing.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_SelectProjectResource")]
    internal class SelectProjectResourceHandler
        : RequestHandler<SelectProjectResourceRequest, SelectProjectResourceResponse>
    {
        public override SelectProjectResourceResponse HandleRequest(SelectProjectResourceRequest request)
        {
            var response = new SelectProjectResourceResponse();

            if (!File.Exists(request.ResxPath))
                return response;

            var dir = Path.GetDirectoryName(request.ResxPath);
            try
            {
                var reader = new ResXResourceReader(request.ResxPath);
                // With nodes turned off, enumeration yields deserialized values, so a string entry
                // arrives as the string itself and any non-string value fails the cast below and
                // is skipped.
                reader.UseResXDataNodes = false;
                // Relative file references inside the resx resolve against its folder, without
                // touching the process-wide current directory.
                reader.BasePath = dir;
                using (reader)
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        var value = entry.Value as string;
                        if (value == null) continue;
                        if (!string.Equals(entry.Key?.ToString(), request.ResourceName, System.StringComparison.OrdinalIgnoreCase)) continue;

                        // Only image content is accepted; a matching key with non-image text is
                        // skipped and the scan continues.
                        if (!string.IsNullOrEmpty(value) && TypeConverters.ImageTypeConverter.IsImageContent(value))
                        {
                            // If deriving the class name throws, the outer catch swallows it and
                            // the response goes back empty.
                            var className = TypeConverters.ImageTypeConverter.DeriveResourceClassName(request.ResxPath);
                            // The image is tagged as "ClassName.ResourceName", e.g.
                            // "Properties.Resources.Logo".
                            var classNameWithResourceName = $"{className}.{request.ResourceName}";
                            response.Result = ImageType.FromProjectResource(classNameWithResourceName, value);
                            return response;
                        }
                    }
                }
            }
            catch { }
            return response;
        }
    }
}
