/*
 * Declares the ListLocalResources endpoint as a shared composition part that pairs
 * ListLocalResourcesRequest with the flattened list reply ListLocalResourcesResponse, each read
 * from a pipe reader.
 */
using Microsoft.DotNet.DesignTools.Protocol.Endpoints;
using System.Composition;
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace Torlerel.Designer.Protocol.SvgImage
{
    [Shared]
    [ExportEndpoint]
    public class ListLocalResourcesEndpoint : Endpoint<ListLocalResourcesRequest, ListLocalResourcesResponse>
    {
        /// <summary>
        /// Gives "ListLocalResources" by dropping "Endpoint" from the class name; a class rename
        /// changes it.
        /// </summary>
        public override string Name => nameof(ListLocalResourcesEndpoint).Replace("Endpoint", "");
        protected override ListLocalResourcesRequest CreateRequest(IDataPipeReader reader) => new ListLocalResourcesRequest(reader);
        protected override ListLocalResourcesResponse CreateResponse(IDataPipeReader reader) => new ListLocalResourcesResponse(reader);
    }
}
