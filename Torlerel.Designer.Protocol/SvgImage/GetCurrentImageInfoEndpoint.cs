/*
 * Declares the GetCurrentImageInfo endpoint as a shared composition part that links
 * GetCurrentImageInfoRequest with GetCurrentImageInfoResponse and reads each one from a data pipe
 * reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class GetCurrentImageInfoEndpoint : Endpoint<GetCurrentImageInfoRequest, GetCurrentImageInfoResponse>
    {
        /// <summary>
        /// Removes "Endpoint" from the class name to yield "GetCurrentImageInfo"; renaming the
        /// class changes it.
        /// </summary>
        public override string Name => nameof(GetCurrentImageInfoEndpoint).Replace("Endpoint", "");
        protected override GetCurrentImageInfoRequest CreateRequest(IDataPipeReader reader) => new GetCurrentImageInfoRequest(reader);
        protected override GetCurrentImageInfoResponse CreateResponse(IDataPipeReader reader) => new GetCurrentImageInfoResponse(reader);
    }
}
