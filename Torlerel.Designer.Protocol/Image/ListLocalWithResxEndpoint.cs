/*
 * Registers the "Image_ListLocalWithResx" endpoint, whose request adds a form resx path to the
 * session and whose response is a list of resource items.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class ListLocalWithResxEndpoint : Endpoint<ListLocalWithResxRequest, ListLocalWithResxResponse>
{
    /// <summary>
    /// The lookup key for this endpoint.
    /// </summary>
    public override string Name => "Image_ListLocalWithResx";

    protected override ListLocalWithResxRequest CreateRequest(IDataPipeReader reader)
        => new ListLocalWithResxRequest(reader);

    protected override ListLocalWithResxResponse CreateResponse(IDataPipeReader reader)
        => new ListLocalWithResxResponse(reader);
}
