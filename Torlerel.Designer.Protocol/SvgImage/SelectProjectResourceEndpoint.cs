/*
 * Registers a shared, exported endpoint keyed "SelectProjectResource" that builds its request and
 * response from an incoming data pipe.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.SvgImage;

[Shared]
[ExportEndpoint]
public class SelectProjectResourceEndpoint : Endpoint<SelectProjectResourceRequest, SelectProjectResourceResponse>
{
    /// <summary>
    /// This name has no "Image_" prefix, so the caller must send exactly this string.
    /// </summary>
    public override string Name => "SelectProjectResource";

    protected override SelectProjectResourceRequest CreateRequest(IDataPipeReader reader)
        => new SelectProjectResourceRequest(reader);

    protected override SelectProjectResourceResponse CreateResponse(IDataPipeReader reader)
        => new SelectProjectResourceResponse(reader);
}
