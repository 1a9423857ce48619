/*
 * Returns an image loaded from the path that ImageTypeConverter's shared _localResources map holds
 * for the requested resource name. The map is read under a lock on itself, so it is coordinated
 * with any other code that locks it.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;
using ImageType = Torlerel.Drawing.Image;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_SelectLocalResource")]
    internal class SelectLocalResourceHandler
        : RequestHandler<SelectLocalResourceRequest, SelectLocalResourceResponse>
    {
        public override SelectLocalResourceResponse HandleRequest(SelectLocalResourceRequest request)
        {
            var response = new SelectLocalResourceResponse();
            string path;
            lock (TypeConverters.ImageTypeConverter._localResources)
            {
                TypeConverters.ImageTypeConverter._localResources.TryGetValue(request.ResourceName, out path);
            }
            // An unknown name leaves Result unset. FromResource runs outside the lock, so loading
            // the image does not block other users of the map.
            if (path != null)
                response.Result = ImageType.FromResource(path);
            return response;
        }
    }
}
