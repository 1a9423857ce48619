/*
 * Exports a shared endpoint for setting the dock value. It builds SetDockValueRequest and
 * SetDockValueResponse objects from a data pipe reader.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Dock
{
    [Shared]
    [ExportEndpoint]
    public class SetDockValueEndpoint : Endpoint<SetDockValueRequest, SetDockValueResponse>
    {
        public override string Name
        {
            // Keep this literal equal to DockEndpointNames.SetDockValue whenever either string
            // changes.
            get { return "Dock_SetDockValue"; }
        }

        protected override SetDockValueRequest CreateRequest(IDataPipeReader reader)
            => new SetDockValueRequest(reader);

        protected override SetDockValueResponse CreateResponse(IDataPipeReader reader)
            => new SetDockValueResponse(reader);
    }
}
