/*
 * Registers a shared, exported endpoint for selecting a local image stored with a resx file. It
 * builds its request and response from a data pipe reader.
 */
using System.Composition;

using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image
{
    [Shared]
    [ExportEndpoint]
    public class SelectLocalWithResxEndpoint : Endpoint<SelectLocalWithResxRequest, SelectLocalWithResxResponse>
    {
        public override string Name
        {
            // The name carries the Image_ prefix; any sender must use this exact string, so rename
            // both sides together.
            get { return "Image_SelectLocalWithResx"; }
        }

        protected override SelectLocalWithResxRequest CreateRequest(IDataPipeReader reader)
            => new SelectLocalWithResxRequest(reader);

        protected override SelectLocalWithResxResponse CreateResponse(IDataPipeReader reader)
            => new SelectLocalWithResxResponse(reader);
    }
}
