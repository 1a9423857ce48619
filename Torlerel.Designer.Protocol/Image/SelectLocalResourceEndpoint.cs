/*
 * Registers a shared, exported endpoint for selecting a local image resource. It builds
 * SelectLocalResourceRequest and SelectLocalResourceResponse objects from a data pipe reader.
 */
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image
{
    [Shared]
    [ExportEndpoint]
    public class SelectLocalResourceEndpoint : Endpoint<SelectLocalResourceRequest, SelectLocalResourceResponse>
    {
        public override string Name
        {
            // This literal is the endpoint's name on the pipe; rename it only together with every
            // sender that uses the same string.
            get { return "Image_SelectLocalResource"; }
        }

        protected override SelectLocalResourceRequest CreateRequest(IDataPipeReader reader)
            => new SelectLocalResourceRequest(reader);

        protected override SelectLocalResourceResponse CreateResponse(IDataPipeReader reader)
            => new SelectLocalResourceResponse(reader);
    }
}
