/*
 * Registers a shared, exported endpoint under the bare name "SelectLocalResource", without the
 * "Image_" prefix that the Image endpoints use, so the two keys stay distinct.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.SvgImage;

[Shared]
[ExportEndpoint]
public class SelectLocalResourceEndpoint : Endpoint<SelectLocalResourceRequest, SelectLocalResourceResponse>
{
    public override string Name => "SelectLocalResource";

    /// <summary>
    /// Builds the request from the pipe through its reader constructor.
    /// </summary>
    protected override SelectLocalResourceRequest CreateRequest(IDataPipeReader reader)
        => new SelectLocalResourceRequest(reader);

    protected override SelectLocalResourceResponse CreateResponse(IDataPipeReader reader)
        => new SelectLocalResourceResponse(reader);
}
