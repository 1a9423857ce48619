/*
 * Registers a shared, exported endpoint for the content alignment state query. It pairs the state
 * request and response types and builds either one from a data pipe reader when a message arrives.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.ContentAlignment
{
    [Shared]
    [ExportEndpoint]
    public class GetCurrentContentAlignmentStateEndpoint : Endpoint<GetCurrentContentAlignmentStateRequest, GetCurrentContentAlignmentStateResponse>
    {
        public override string Name
        {
            // Keep this literal equal to ContentAlignmentEndpointNames.GetCurrentState, and change
            // both strings together.
            get { return "ContentAlignment_GetCurrentState"; }
        }

        protected override GetCurrentContentAlignmentStateRequest CreateRequest(IDataPipeReader reader)
            => new GetCurrentContentAlignmentStateRequest(reader);

        protected override GetCurrentContentAlignmentStateResponse CreateResponse(IDataPipeReader reader)
            => new GetCurrentContentAlignmentStateResponse(reader);
    }
}
