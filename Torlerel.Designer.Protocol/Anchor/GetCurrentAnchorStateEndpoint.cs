/*
 * Registers a shared, exported endpoint for the anchor state query. It pairs
 * GetCurrentAnchorStateRequest with GetCurrentAnchorStateResponse and builds either one from a
 * data pipe reader.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Anchor
{
    [Shared]
    [ExportEndpoint]
    public class GetCurrentAnchorStateEndpoint : Endpoint<GetCurrentAnchorStateRequest, GetCurrentAnchorStateResponse>
    {
        public override string Name
        {
            // Keep this literal equal to AnchorEndpointNames.GetCurrentAnchorState, and change
            // both strings together.
            get { return "Anchor_GetCurrentAnchorState"; }
        }

        protected override GetCurrentAnchorStateRequest CreateRequest(IDataPipeReader reader)
            => new GetCurrentAnchorStateRequest(reader);

        protected override GetCurrentAnchorStateResponse CreateResponse(IDataPipeReader reader)
            => new GetCurrentAnchorStateResponse(reader);
    }
}
