/*
 * Exports a shared endpoint for setting the content alignment. It builds
 * SetContentAlignmentValueRequest and SetContentAlignmentValueResponse objects from a data pipe
 * reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;

namespace Torlerel.Designer.Protocol.ContentAlignment
{
    [Shared]
    [ExportEndpoint]
    public class SetContentAlignmentValueEndpoint : Endpoint<SetContentAlignmentValueRequest, SetContentAlignmentValueResponse>
    {
        public override string Name
        {
            // Keep this literal equal to ContentAlignmentEndpointNames.SetValue whenever either
            // string changes.
            get { return "ContentAlignment_SetValue"; }
        }

        protected override SetContentAlignmentValueRequest CreateRequest(IDataPipeReader reader)
            => new SetContentAlignmentValueRequest(reader);

        protected override SetContentAlignmentValueResponse CreateResponse(IDataPipeReader reader)
            => new SetContentAlignmentValueResponse(reader);
    }
}
