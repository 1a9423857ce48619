/*
 * Registers a shared, exported endpoint for the dock state query. It pairs
 * GetCurrentDockStateRequest with GetCurrentDockStateResponse and builds either one from a data
 * pipe reader.
 */
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    [Shared]
    [ExportEndpoint]
    public class GetCurrentDockStateEndpoint : Endpoint<GetCurrentDockStateRequest, GetCurrentDockStateResponse>
    {
        public override string Name
        {
            // Keep this literal equal to DockEndpointNames.GetCurrentDockState, and change both
            // strings together.
            get { return "Dock_GetCurrentDockState"; }
        }

        protected override GetCurrentDockStateRequest CreateRequest(IDataPipeReader reader)
            => new GetCurrentDockStateRequest(reader);

        protected override GetCurrentDockStateResponse CreateResponse(IDataPipeReader reader)
            => new GetCurrentDockStateResponse(reader);
    }
}
