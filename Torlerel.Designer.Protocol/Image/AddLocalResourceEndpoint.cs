/*
 * Registers the "Image_AddLocalResource" endpoint, pairing its request and response types and
 * building each from an incoming data pipe.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

/// <summary>
/// Shared makes the composition container hand out one instance to every importer.
/// </summary>
[Shared]
[ExportEndpoint]
public class AddLocalResourceEndpoint : Endpoint<AddLocalResourceRequest, AddLocalResourceResponse>
{
    public override string Name => "Image_AddLocalResource";

    protected override AddLocalResourceRequest CreateRequest(IDataPipeReader reader)
        => new AddLocalResourceRequest(reader);

    protected override AddLocalResourceResponse CreateResponse(IDataPipeReader reader)
        => new AddLocalResourceResponse(reader);
}
