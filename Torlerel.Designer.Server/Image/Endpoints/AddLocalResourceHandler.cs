/*
 * Handles Image_AddLocalResource: encodes the file at the request's path to base64 and stores it
 * in ImageTypeConverter's shared local-resource dictionary, replacing any entry with the same
 * name.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_AddLocalResource")]
    internal class AddLocalResourceHandler : RequestHandler<AddLocalResourceRequest, AddLocalResourceResponse>
    {
        public override AddLocalResourceResponse HandleRequest(AddLocalResourceRequest request)
        {
            // A missing file returns the same empty response as success, and nothing is stored.
            if (!System.IO.File.Exists(request.FilePath)) return new AddLocalResourceResponse();

            var base64 = ImageTypeConverter.EncodeFileToBase64(request.FilePath);

            lock (ImageTypeConverter._localResources)
            {
                ImageTypeConverter._localResources[request.ResourceName] = base64;
            }

            return new AddLocalResourceResponse();
        }
    }
}
