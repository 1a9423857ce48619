/*
 * Registers the "Image_ListLocalResources" endpoint, which takes a session and answers with a list
 * of resource items.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class ListLocalResourcesEndpoint : Endpoint<ListLocalResourcesRequest, ListLocalResourcesResponse>
{
    public override string Name => "Image_ListLocalResources";

    /// <summary>
    /// Both factory methods hand the reader straight to the message's reader constructor.
    /// </summary>
    protected override ListLocalResourcesRequest CreateRequest(IDataPipeReader reader)
        => new ListLocalResourcesRequest(reader);

    protected override ListLocalResourcesResponse CreateResponse(IDataPipeReader reader)
        => new ListLocalResourcesResponse(reader);
}
