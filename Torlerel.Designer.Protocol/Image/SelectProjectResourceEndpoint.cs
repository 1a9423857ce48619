/*
 * Registers a shared, exported endpoint for selecting an image from the project's resources. It
 * builds SelectProjectResourceRequest and SelectProjectResourceResponse objects from a data pipe
 * reader.
 */
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image
{
    [Shared]
    [ExportEndpoint]
    public class SelectProjectResourceEndpoint : Endpoint<SelectProjectResourceRequest, SelectProjectResourceResponse>
    {
        public override string Name
        {
            // Senders must use this exact literal, including the Image_ prefix; rename both sides
            // together.
            get { return "Image_SelectProjectResource"; }
        }

        protected override SelectProjectResourceRequest CreateRequest(IDataPipeReader reader)
            => new SelectProjectResourceRequest(reader);

        protected override SelectProjectResourceResponse CreateResponse(IDataPipeReader reader)
            => new SelectProjectResourceResponse(reader);
    }
}
