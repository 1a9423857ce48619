/*
 * Declares the GetProjectPaths endpoint as a shared composition part whose session-only request is
 * answered by GetProjectPathsResponse, both built from a data pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class GetProjectPathsEndpoint : Endpoint<GetProjectPathsRequest, GetProjectPathsResponse>
    {
        /// <summary>
        /// Yields "GetProjectPaths" by removing "Endpoint" from the class name, so renaming the
        /// class changes it.
        /// </summary>
        public override string Name => nameof(GetProjectPathsEndpoint).Replace("Endpoint", "");
        protected override GetProjectPathsRequest CreateRequest(IDataPipeReader reader) => new GetProjectPathsRequest(reader);
        protected override GetProjectPathsResponse CreateResponse(IDataPipeReader reader) => new GetProjectPathsResponse(reader);
    }
}
