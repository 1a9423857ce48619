using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.SvgImage;

[Shared]
[ExportEndpoint]
public class SelectLocalWithResxEndpoint : Endpoint<SelectLocalWithResxRequest, SelectLocalWithResxResponse>
{
    /// <summary>
    /// Must stay identical in designer and design host; its request and response types are the
    /// SvgImage ones.
    /// </summary>
    public override string Name => "SelectLocalWithResx";

    protected override SelectLocalWithResxRequest CreateRequest(IDataPipeReader reader)
        => new SelectLocalWithResxRequest(reader);

    protected override SelectLocalWithResxResponse CreateResponse(IDataPipeReader reader)
        => new SelectLocalWithResxResponse(reader);
}
