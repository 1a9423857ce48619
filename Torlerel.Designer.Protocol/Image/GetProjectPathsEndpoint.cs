/*
 * Registers the "Image_GetProjectPaths" endpoint, which takes only a session and answers with a
 * project directory, resx paths and a root namespace.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class GetProjectPathsEndpoint : Endpoint<GetProjectPathsRequest, GetProjectPathsResponse>
{
    /// <summary>
    /// Must match the name the caller uses.
    /// </summary>
    public override string Name => "Image_GetProjectPaths";

    protected override GetProjectPathsRequest CreateRequest(IDataPipeReader reader)
        => new GetProjectPathsRequest(reader);

    protected override GetProjectPathsResponse CreateResponse(IDataPipeReader reader)
        => new GetProjectPathsResponse(reader);
}
