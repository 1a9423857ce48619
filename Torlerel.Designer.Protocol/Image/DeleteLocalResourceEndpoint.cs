/*
 * Registers the "Image_DeleteLocalResource" endpoint as a shared, exported instance that builds
 * its request and response from a data pipe reader.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class DeleteLocalResourceEndpoint : Endpoint<DeleteLocalResourceRequest, DeleteLocalResourceResponse>
{
    /// <summary>
    /// The key the other side must send to reach this endpoint.
    /// </summary>
    public override string Name => "Image_DeleteLocalResource";

    protected override DeleteLocalResourceRequest CreateRequest(IDataPipeReader reader)
        => new DeleteLocalResourceRequest(reader);

    protected override DeleteLocalResourceResponse CreateResponse(IDataPipeReader reader)
        => new DeleteLocalResourceResponse(reader);
}
