/*
 * Answers SelectLocalResource by looking the requested name up in SvgImageTypeConverter's shared
 * local-resource dictionary and, when it is present, building an SvgImage from the stored content.
 * An unknown name leaves Result unset.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using Torlerel.Designer.Protocol.SvgImage;
using Torlerel.TypeConverters;
using Torlerel.Drawing;
using Torlerel.Designer.Protocol;

namespace Torlerel.Designer.Server.SvgImage.Endpoints
{
    [ExportRequestHandler("SelectLocalResource")]
    internal class SelectLocalResourceHandler : RequestHandler<SelectLocalResourceRequest, SelectLocalResourceResponse>
    {
        public override SelectLocalResourceResponse HandleRequest(SelectLocalResourceRequest request)
        {
            SelectLocalResourceResponse response = new SelectLocalResourceResponse();

            string svgContent = null;

            // Only the lookup holds the lock; the SvgImage is built after release, so other
            // handlers are not kept waiting.
            lock (SvgImageTypeConverter._localResources)
            {
                SvgImageTypeConverter._localResources.TryGetValue(request.ResourceName, out svgContent);
            }

            if (svgContent != null)
                response.Result = Torlerel.Drawing.SvgImage.FromResource(svgContent);

            return response;
        }
    }
}
