/*
 * Registers the "Image_GetCurrentImageInfo" endpoint, whose request sends an object value and
 * whose response returns resource and image source details.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class GetCurrentImageInfoEndpoint : Endpoint<GetCurrentImageInfoRequest, GetCurrentImageInfoResponse>
{
    public override string Name => "Image_GetCurrentImageInfo";

    /// <summary>
    /// Builds the request from an incoming pipe through its reader constructor.
    /// </summary>
    protected override GetCurrentImageInfoRequest CreateRequest(IDataPipeReader reader)
        => new GetCurrentImageInfoRequest(reader);

    protected override GetCurrentImageInfoResponse CreateResponse(IDataPipeReader reader)
        => new GetCurrentImageInfoResponse(reader);
}
