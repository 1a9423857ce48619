/*
 * Handles Image_DeleteLocalResource by removing the named entry from ImageTypeConverter's shared
 * local-resource dictionary.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.Image;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.Image.Endpoints
{
    [ExportRequestHandler("Image_DeleteLocalResource")]
    internal class DeleteLocalResourceHandler : RequestHandler<DeleteLocalResourceRequest, DeleteLocalResourceResponse>
    {
        public override DeleteLocalResourceResponse HandleRequest(DeleteLocalResourceRequest request)
        {
            // Takes the same lock as the add handler, so a removal does not overlap that handler's
            // write. An absent name still gets the plain response.
            lock (ImageTypeConverter._localResources)
            {
                ImageTypeConverter._localResources.Remove(request.ResourceName);
            }

            return new DeleteLocalResourceResponse();
        }
    }
}
