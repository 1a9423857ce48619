/*
 * Registers the "Image_ListProjectResxFiles" endpoint, whose request names a form resx path to
 * exclude and whose response lists resx file details.
 */
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;

namespace Torlerel.Designer.Protocol.Image;

[Shared]
[ExportEndpoint]
public class ListProjectResxFilesEndpoint : Endpoint<ListProjectResxFilesRequest, ListProjectResxFilesResponse>
{
    /// <summary>
    /// Must match the key the caller sends.
    /// </summary>
    public override string Name => "Image_ListProjectResxFiles";

    protected override ListProjectResxFilesRequest CreateRequest(IDataPipeReader reader)
        => new ListProjectResxFilesRequest(reader);

    protected override ListProjectResxFilesResponse CreateResponse(IDataPipeReader reader)
        => new ListProjectResxFilesResponse(reader);
}
