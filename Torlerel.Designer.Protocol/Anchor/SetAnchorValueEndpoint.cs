/*
 * Exports a shared endpoint for setting the anchor value. It builds SetAnchorValueRequest and
 * SetAnchorValueResponse objects from a data pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace Torlerel.Designer.Protocol.Anchor
{
    [Shared]
    [ExportEndpoint]
    public class SetAnchorValueEndpoint : Endpoint<SetAnchorValueRequest, SetAnchorValueResponse>
    {
        public override string Name
        {
            // Keep this literal equal to AnchorEndpointNames.SetAnchorValue whenever either string
            // changes.
            get { return "Anchor_SetAnchorValue"; }
        }

        protected override SetAnchorValueRequest CreateRequest(IDataPipeReader reader)
            => new SetAnchorValueRequest(reader);

        protected override SetAnchorValueResponse CreateResponse(IDataPipeReader reader)
            => new SetAnchorValueResponse(reader);
    }
}
