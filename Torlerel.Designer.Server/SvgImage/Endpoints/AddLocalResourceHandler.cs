/*
 * Two designer-protocol handlers maintain the shared named-resource dictionary on
 * SvgImageTypeConverter. One reads an SVG file and stores its Base64 encoding under a name, and
 * the other removes a name. Both lock the dictionary object, so these two never modify it at the
 * same time.
 */
using System.IO;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("AddLocalResource")]
    internal class AddLocalResourceHandler : RequestHandler<AddLocalResourceRequest, AddLocalResourceResponse>
    {
        public override AddLocalResourceResponse HandleRequest(AddLocalResourceRequest request)
        {
            // A missing file adds nothing and still returns an empty response.
            if (!File.Exists(request.FilePath)) return new AddLocalResourceResponse();
            string svgSrc = File.ReadAllText(request.FilePath);
            string encoded = SvgImageTypeConverter.EncodeSvgToBase64(svgSrc);
            lock (SvgImageTypeConverter._localResources)
            {
                // Indexer assignment, so an existing name is overwritten.
                SvgImageTypeConverter._localResources[request.ResourceName] = encoded;
            }
            return new AddLocalResourceResponse();
        }
    }

    [ExportRequestHandler("DeleteLocalResource")]
    internal class DeleteLocalResourceHandler : RequestHandler<DeleteLocalResourceRequest, DeleteLocalResourceResponse>
    {
        public override DeleteLocalResourceResponse HandleRequest(DeleteLocalResourceRequest request)
        {
            lock (SvgImageTypeConverter._localResources)
            {
                // Removing a name that is not present does nothing.
                SvgImageTypeConverter._localResources.Remove(request.ResourceName);
            }
            return new DeleteLocalResourceResponse();
        }
    }
}
